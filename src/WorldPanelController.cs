/*
 * Shakes the wood of panelWood: Shake plays the shake sound, sets the flag that IsShakeNow
 * reports, and starts a coroutine. The coroutine swings the wood about the z axis by a sine whose
 * size falls linearly to zero over secShake seconds, then rests the wood at zero.
 */
using UnityEngine;
using System.Collections;

public class WorldPanelController : MonoBehaviour
{
	[SerializeField] UIPanel panelObjects;
	[SerializeField] WoodPanelController panelWood;
	
	[SerializeField] float	secShake;
	[SerializeField] float	angleShakeMax;
	[SerializeField] float	secShakeLoop;
	
	bool isShake;
	
	public UIPanel GetObjectsPanel()
	{
		return panelObjects;
	}
	
	public void Shake()
	{
		SoundPlayer.Play(GameSettings.Get().GetSEShakeWood());
		isShake = true;
		StartCoroutine(CoShake());
	}
	
	/// <summary>
	/// Reading clears the flag, so each shake is reported once, as PushPanelController.IsPushedNow.
	/// </summary>
	public bool IsShakeNow()
	{
		bool ret = isShake;
		isShake = false;
		return ret;
	}
	
	//木をゆらす。LeafPanelControllerのゆれと同じ形。
	IEnumerator CoShake()
	{
		Transform wood = panelWood.GetWood().transform;
		float sec = 0;
		while(sec < secShake) {
			float rate = 1f - sec / secShake;
			// With angleShakeMax 10, secShake 1 and secShakeLoop 0.25, at 0.125 s the angle is 10
			// × 0.875 × sin(π/2) = 8.75 degrees.
			wood.eulerAngles = Vector3.forward * angleShakeMax * rate * Mathf.Sin(Mathf.PI * (sec / secShakeLoop));
			sec += Time.deltaTime;
			yield return 0;
		}
		wood.eulerAngles = Vector3.zero;
	}
}
