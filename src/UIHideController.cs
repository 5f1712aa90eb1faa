/*
 * Hides an object by moving it by offset instead of disabling it. isHide prevents moving twice, so
 * Hide and Disp stay paired.
 */
using UnityEngine;

public class UIHideController : MonoBehaviour
{
	[SerializeField]
	private bool isHide;

	public Vector3 offset = new Vector3(4096, 0, 0);

    public bool IsInvisible()
    {
        return isHide;
    }
    public bool IsVisible()
    {
        return !IsInvisible();
    }

	public void Hide()
	{
		if (!isHide)
		{
			transform.localPosition += offset;
			isHide = true;
		}
	}

	public void Disp()
	{
		if (isHide)
		{
			transform.localPosition -= offset;
			isHide = false;
		}
	}
}
