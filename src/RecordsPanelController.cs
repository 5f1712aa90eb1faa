using UnityEngine;
using System.Collections;

public class RecordsPanelController : MonoBehaviour
{
	//上位5位までの行。それぞれUIHideControllerを持つ。
	[SerializeField] UILabel[] labelsRecord;
	//自分の順位の横で点滅する"New"。NewFlashControllerとUIHideControllerを持つ。
	[SerializeField] UIHideController hideNew;
	[SerializeField] float secRecordSpan;
	
	int[] scores;
	int myRank;
	bool isPlaying;
	
	/// <summary>
	/// scores in descending order. myRank -1 marks no row.
	/// </summary>
	public void SetRecords(int[] scores, int myRank)
	{
		this.scores = scores;
		this.myRank = myRank;
	}
	
	public void Play()
	{
		isPlaying = true;
		StartCoroutine(CoPlay());
	}
	
	public bool IsPlaying()
	{
		return isPlaying;
	}
	
	IEnumerator CoPlay()
	{
		hideNew.Hide();
		foreach(UILabel label in labelsRecord) {
			label.text = "";
			label.GetComponent<UIHideController>().Hide();
		}
		//一行ずつ表示する。
		int num = Mathf.Min(scores.Length, labelsRecord.Length);
		for(int i = 0; i < num; i++) {
			yield return new WaitForSeconds(secRecordSpan);
			UILabel label = labelsRecord[i];
			label.text = (i + 1) + ". " + scores[i].ToString("D7");
			label.GetComponent<UIHideController>().Disp();
			if(i == myRank) {
				SoundPlayer.Play(GameSettings.Get().GetSERankIn());
				Vector3 pos = hideNew.transform.localPosition;
				pos.y = label.transform.localPosition.y;
				hideNew.transform.localPosition = pos;
				hideNew.Disp();
			} else {
				SoundPlayer.Play(GameSettings.Get().GetSERankCount());
			}
		}
		isPlaying = false;
	}
}
