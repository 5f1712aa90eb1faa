using UnityEngine;
using System.Collections;

/// <summary>
/// The title: the menu, the ranking and the library. GotoGame starts a round by creating the
/// GameManager, and GameManager.Exit creates a TitleManager again from its prefab.
/// </summary>
public class TitleManager : MonoBehaviour
{
	static TitleManager instance;
	
	[SerializeField] GameManager gameManagerPrefab;
	
	UIPanelController panelUI;
	
	public static TitleManager Get()
	{
		return instance;
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		panelUI = UIPanelController.Get();
		SoundPlayer.PlayBGM(GameSettings.Get().GetBGMTitle());
		panelUI.SetupLibrary();
		panelUI.DispPanelTitle();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public void GotoGame()
	{
		StartCoroutine(CoGotoGame());
	}
	
	IEnumerator CoGotoGame()
	{
		SoundPlayer.Play(GameSettings.Get().GetSEGotoGame());
		yield return StartCoroutine(panelUI.CoHidePanelTitle());
		//画面を暗くしておくと、GameManagerが明るくしてから始める。
		RootPanelController.Get().GetScreenFade().FadeOut();
		Instantiate(gameManagerPrefab);
		Destroy(gameObject);
	}
	
	public void Ranking()
	{
		StartCoroutine(CoRanking());
	}
	
	IEnumerator CoRanking()
	{
		SoundPlayer.Play(GameSettings.Get().GetSEButton());
		yield return StartCoroutine(panelUI.CoHidePanelTitle());
		panelUI.DispPanelResult();
		ResultPanelController resultPanel = panelUI.GetPanelResult();
		resultPanel.DispForRanking();
		resultPanel.HideMyScorePanel();
		resultPanel.HideButtonsPanel();
		RecordsPanelController recordsPanel = resultPanel.GetRecordsPanel();
		recordsPanel.SetRecords(SaveDataManager.Get().GetScoreList().ToArray(), -1);
		resultPanel.DispRecordsPanel();
		recordsPanel.Play();
		while(recordsPanel.IsPlaying()) { yield return 0; }
		resultPanel.DispButtonsPanel();
	}
	
	public void ExitRanking()
	{
		SoundPlayer.Play(GameSettings.Get().GetSEButton());
		panelUI.HidePanelResult();
		panelUI.DispPanelTitle();
	}
	
	public void Library()
	{
		StartCoroutine(CoLibrary());
	}
	
	IEnumerator CoLibrary()
	{
		SoundPlayer.Play(GameSettings.Get().GetSEButton());
		yield return StartCoroutine(panelUI.CoHidePanelTitle());
		panelUI.DispPanelLibrary();
	}
	
	public void ExitLibrary()
	{
		SoundPlayer.Play(GameSettings.Get().GetSEButton());
		panelUI.HidePanelLibrary();
		panelUI.DispPanelTitle();
	}
}
