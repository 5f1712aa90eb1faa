using UnityEngine;

/// <summary>
/// The title menu. Its buttons send here, and it forwards to TitleManager, as UIPanelController
/// forwards to GameManager.
/// </summary>
public class TitleMenuPanelController : MonoBehaviour
{
	public void Disp()
	{
		GetComponent<UIHideController>().Disp();
	}
	
	public void Hide()
	{
		GetComponent<UIHideController>().Hide();
	}
	
// ーーーーーーーーーー Invoke ーーーーーーーーーー //
	
	void GotoGame()
	{
		TitleManager.Get().GotoGame();
	}
	
	void Ranking()
	{
		TitleManager.Get().Ranking();
	}
	
	void Library()
	{
		TitleManager.Get().Library();
	}
}
