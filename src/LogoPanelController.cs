using UnityEngine;

public class LogoPanelController : MonoBehaviour
{
	[SerializeField] float secDisp;
	[SerializeField] UITweener.Method methodDisp;
	[SerializeField] float secHide;
	[SerializeField] UITweener.Method methodHide;
	
	TweenScale tweenDisp;
	TweenScale tweenHide;
	
	//ロゴが飛び出してくる。
	public void Disp()
	{
		transform.localScale = Vector3.zero;
		tweenHide = null;
		tweenDisp = TweenScale.Begin(gameObject, secDisp, Vector3.one);
		tweenDisp.method = methodDisp;
	}
	
	public bool IsPlayDisp()
	{
		return tweenDisp != null && tweenDisp.enabled;
	}
	
	//ロゴが引っ込む。
	public void Hide()
	{
		tweenDisp = null;
		tweenHide = TweenScale.Begin(gameObject, secHide, Vector3.zero);
		tweenHide.method = methodHide;
	}
	
	public bool IsPlayHide()
	{
		return tweenHide != null && tweenHide.enabled;
	}
}
