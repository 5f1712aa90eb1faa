using UnityEngine;

public class MyScorePanelController : MonoBehaviour
{
	[SerializeField] UILabel labelScore;
	[SerializeField] UIHideController hideBestRecord;
	
	//スコアカウント中の位置と、記録表示中の位置
	[SerializeField] Vector3 posScoreCount;
	[SerializeField] Vector3 posDispRecords;
	[SerializeField] float secToDispRecords;
	
	//最後にラベルをはねさせる
	[SerializeField] float scalePop;
	[SerializeField] float secPop;
	
	public void SetScore(int score, bool isFinish = false)
	{
		// Seven digits, as the score panel.
		labelScore.text = score.ToString("D7");
		if(isFinish) {
			labelScore.transform.localScale = Vector3.one * scalePop;
			TweenScale.Begin(labelScore.gameObject, secPop, Vector3.one).method = UITweener.Method.BounceOut;
		}
	}
	
	public void ToScoreCount()
	{
		transform.localPosition = posScoreCount;
	}
	
	public void ToDispRecords()
	{
		TweenPosition.Begin(gameObject, secToDispRecords, posDispRecords).method = UITweener.Method.EaseOut;
	}
	
	public void DispBestRecord()
	{
		hideBestRecord.Disp();
	}
	
	public void HideBestRecord()
	{
		hideBestRecord.Hide();
	}
}
