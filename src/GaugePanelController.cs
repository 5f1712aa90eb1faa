/*
 * Scales a gauge sprite along x by a rate relative to the scale it had at Start. For example, a
 * rate of 0.5 halves the width. A call made before Start scales from a zero vector.
 */
using UnityEngine;

public class GaugePanelController : MonoBehaviour
{	
	[SerializeField] UISprite		gaugeSprite;
	
	Vector3	scaleGaugeDefault;
	
	float	finishTime;
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー Unityより継承されたメソッド群 ーーーーーーーーーー //
	
	// Use this for initialization
	void Start ()
	{
		scaleGaugeDefault = gaugeSprite.transform.localScale;
	}
	
	public void SetGaugeScaleRate(float rate)
	{
		Vector3 scale = scaleGaugeDefault;
		scale.x *= rate;
		gaugeSprite.transform.localScale = scale;
	}
}
