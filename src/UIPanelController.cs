/*
 * Central access point for the in-game and title UI, reached through the static instance set in
 * Awake. It holds references to the HUD, result, countdown, title, library and tutorial panels and
 * shows or hides them. Title display runs as a coroutine that waits for the root screen fade and
 * then the logo animation. Pause, Resume, Restart and Exit forward to GameManager, or to
 * TitleManager when one exists.
 */
using UnityEngine;
using System.Collections;

public class UIPanelController : MonoBehaviour
{
	static UIPanelController instance;
	
	[SerializeField] UIPanel panelTop;
	[SerializeField] UIPanel	panelCenter;
	[SerializeField] UIPanel	panelBottom;
	[SerializeField] ComboPanelController panelCombo;
	
	[SerializeField] Color	colorPause;
	
	[SerializeField] UIHideController  hidePauseButton;
	[SerializeField] UIHideController  hidePauseMenu;
	
	[SerializeField] TimerPanelController panelTimer;
	[SerializeField] LevelPanelController panelLevel;
	[SerializeField] ScorePanelController panelScore;
	[SerializeField] ResultPanelController panelResult;
	
	[SerializeField] UIHideController panelGameTop;
	
	[SerializeField] UIPanel panelCountDownPrefab;
	/// <summary>
	/// The countdown copy currently shown, or null when none is shown.
	/// </summary>
	UIPanel	panelCountDown;
	    	
   	[SerializeField] UIHideController panelTitleTop;
	[SerializeField] UIHideController panelSound;
    [SerializeField] UIHideController panelGameCenter;
	[SerializeField] TitleMenuPanelController panelTitleMenu;
	
	[SerializeField] LogoPanelController panelLogo;
	[SerializeField] LibraryPanelController panelLibrary;
	
	[SerializeField] TutorialLabelController labelTutorial;
	[SerializeField] ScreenFade screenFade;
	
	public static UIPanelController Get()
	{
		return instance;
	}
	
	public UIPanel GetPanelTop()
	{
		return panelTop;
	}
	
	public UIPanel GetPanelCenter()
	{
		return panelCenter;
	}
	
	public UIPanel GetPanelBottom()
	{
		return panelBottom;
	}
	
	public ComboPanelController GetPanelCombo()
	{
		return panelCombo;
	}

	/// <summary>
	/// Sums two local z values, this object's and the center panel's. For example, 10 and -2 give
	/// 8.
	/// </summary>
	public float GetUIDepth()
	{
		return transform.localPosition.z + panelCenter.transform.localPosition.z;
	}
	
	/// <summary>
	/// Swaps the pause button for the menu, fades the screen to colorPause over 0.1 s, and enables
	/// the fade object's BoxCollider. HidePauseMenu reverses each step. Both need a BoxCollider on
	/// the fade object.
	/// </summary>
	public void DispPauseMenu()
	{
		hidePauseButton.Hide();
		hidePauseMenu.Disp();
		
		screenFade.FadeOut(colorPause, 0.1f, false);
		screenFade.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void HidePauseMenu()
	{
		hidePauseButton.Disp();
		hidePauseMenu.Hide();
		
		screenFade.FadeIn(false);
		screenFade.GetComponent<BoxCollider>().enabled = false;
	}
	
	public TimerPanelController GetPanelTimer()
	{
		return panelTimer;
	}
	
	public LevelPanelController GetPanelLevel()
	{
		return panelLevel;
	}
	
	public ScorePanelController GetPanelScore()
	{
		return panelScore;
	}
	
	public ResultPanelController GetPanelResult()
	{
		return panelResult;
	}
	
	public void DispPanelResult()
	{
		panelResult.GetComponent<UIHideController>().Disp();
	}
	
	public void HidePanelResult()
	{
		panelResult.GetComponent<UIHideController>().Hide();
	}
	
	public void DispPanelGame()
	{
		panelGameTop.Disp();
	}

	public void HidePanelGame()
	{
		panelGameTop.Hide();
	}
	
	/// <summary>
	/// Removes any countdown already shown first, so only one exists at a time. The new copy sits
	/// at this transform's origin with unit scale.
	/// </summary>
	public void DispCountDown(string text, float secDisp)
	{
		HidePanelCountDown();
		panelCountDown = Instantiate(panelCountDownPrefab) as UIPanel;
		panelCountDown.GetComponentInChildren<UILabel>().text = text;
		panelCountDown.transform.parent = transform;
		panelCountDown.transform.localScale = Vector3.one;
		panelCountDown.transform.localPosition = Vector3.zero;
		
		// Removed by method name after secDisp seconds, so renaming HidePanelCountDown breaks this
		// without a compile error. An earlier call's pending removal is cancelled first.
		CancelInvoke("HidePanelCountDown");
		Invoke("HidePanelCountDown", secDisp);
	}
	
	public void HidePanelCountDown()
	{
		// This check covers Unity's destroyed-object null as well, so the timed call and explicit
		// calls can both run after the panel is gone.
		if(panelCountDown == null) {
			return;
		}
		Destroy(panelCountDown.gameObject);
		panelCountDown = null;
	}

	public void DispPanelTitle()
	{
		StartCoroutine(CoDispPanelTitle());
	}

    /// <summary>
    /// This uses RootPanelController's screen fade rather than this class's screenFade field. The
    /// menu is hidden while the logo plays and is shown, together with the sound panel, only after
    /// the logo finishes. The Game Center panel is shown only on the iPhone player, but
    /// CoHidePanelTitle hides it on every platform.
    /// </summary>
    IEnumerator CoDispPanelTitle()
    {
        while(RootPanelController.Get().GetScreenFade().IsFadeActive()) {
            yield return 0;
        }

		panelTitleTop.Disp();
        
        panelTitleMenu.Hide();

		panelLogo.Disp();
		
		
		while(panelLogo.IsPlayDisp()) {
			yield return 0;
		}
		
		panelTitleMenu.Disp();
		panelSound.Disp();
        if(Application.platform == RuntimePlatform.IPhonePlayer) { 
            panelGameCenter.Disp();
        }
		
	}
	
	public void HidePanelTitle()
	{
		StartCoroutine(CoHidePanelTitle());
	}
	
	/// <summary>
	/// This is public, so a caller can yield on it directly to wait until the logo's hide animation
	/// ends. HidePanelTitle starts it without waiting.
	/// </summary>
	public IEnumerator CoHidePanelTitle()
	{
        panelTitleMenu.Hide();
        panelGameCenter.Hide();
        panelSound.Hide();
		panelLogo.Hide();
		
		while(panelLogo.IsPlayHide()) {
			yield return 0;
		}
	}
	
	public TitleMenuPanelController GetMenuPanel()
	{
		return panelTitleMenu;
	}
	
	public LogoPanelController GetLogoPanel()
	{
		return panelLogo;
	}
	
	public void SetupLibrary()
	{
		panelLibrary.Setup();
	}
	
	public void DispPanelLibrary()
	{
		panelLibrary.Disp();
	}
	
	public void HidePanelLibrary()
	{
		panelLibrary.Hide();
	}
	
	public void DispTutorial(GameFlag flag)
	{
		labelTutorial.Disp(flag);
	}
	
	public void HideTutorial()
	{
		labelTutorial.Hide();
	}
	
	public ScreenFade GetScreenFade()
	{
		return screenFade;
	}

	
	// Use this for initialization
	void Awake()
	{
		// Get returns null until this has run.
		instance = this;
	}
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー Invoke ーーーーーーーーーー //
	
	void Pause()
	{
		GameManager.Get().Pause();
	}
	
	void Resume()
	{
		GameManager.Get().Resume();
	}
	
	void Restart()
	{
		GameManager.Get().Restart();
	}
	
	/// <summary>
	/// When a TitleManager exists, ranking is exited through it. Otherwise GameManager handles the
	/// exit.
	/// </summary>
	void Exit()
	{
		if(TitleManager.Get() != null) {
			TitleManager.Get().ExitRanking();
		} else {
			GameManager.Get().Exit();
		}
	}
}
