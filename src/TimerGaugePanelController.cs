using UnityEngine;

public class TimerGaugePanelController : MonoBehaviour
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
		finishTime = GameSettings.Get().GetSecFinishTime();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float presentTime = GameManager.Get().GetSecPresentTime();
		// Fraction of time remaining: finishTime 60 with present time 15 gives width 0.75.
		// finishTime must be nonzero.
		float gaugeRate = (finishTime - presentTime) / finishTime;
		
		Vector3 scale = scaleGaugeDefault;
		scale.x *= gaugeRate;
		gaugeSprite.transform.localScale = scale;
	}
}
