using UnityEngine;

/// <summary>
/// The result panel: my score, records and buttons, each shown and hidden by its UIHideController.
/// The same panel shows the ranking from the title, without the restart button.
/// </summary>
public class ResultPanelController : MonoBehaviour
{
	[SerializeField] MyScorePanelController panelMyScore;
	[SerializeField] RecordsPanelController panelRecords;
	[SerializeField] UIHideController panelButtons;
	[SerializeField] UIHideController buttonRestart;
	
	public MyScorePanelController GetMyScorePanel()
	{
		return panelMyScore;
	}
	
	public RecordsPanelController GetRecordsPanel()
	{
		return panelRecords;
	}
	
	public void DispForResult()
	{
		buttonRestart.Disp();
	}
	
	public void DispForRanking()
	{
		buttonRestart.Hide();
	}
	
	public void DispMyScorePanel()
	{
		panelMyScore.GetComponent<UIHideController>().Disp();
	}
	
	public void HideMyScorePanel()
	{
		panelMyScore.GetComponent<UIHideController>().Hide();
	}
	
	public void DispRecordsPanel()
	{
		panelRecords.GetComponent<UIHideController>().Disp();
	}
	
	public void HideRecordsPanel()
	{
		panelRecords.GetComponent<UIHideController>().Hide();
	}
	
	public void DispButtonsPanel()
	{
		panelButtons.Disp();
	}
	
	public void HideButtonsPanel()
	{
		panelButtons.Hide();
	}
}
