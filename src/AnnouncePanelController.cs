/*
 * Drives a one-shot announcement board: it dims the screen, drops the board in with a bounce,
 * swings it on a fading pendulum, can flip it to a back image, then lifts it away, restores the
 * screen and destroys itself. CoUpdate starts the swing and flip coroutines alongside and waits
 * only on CoRise. The back sprite must be set before Start runs, because CoUpdate checks it just
 * once to decide whether to flip.
 */
using UnityEngine;
using System.Collections;

public class AnnouncePanelController : MonoBehaviour {

	// 画面を暗くするコントローラ
	[SerializeField] private ScreenFade	screenFade;

	// 位置と回転をコントロールするパネル
	[SerializeField] private UIPanel		panelPosition;
	[SerializeField] private UIPanel		panelRotation;

	// ウィンドウ表示用スプライト
	[SerializeField] private UISprite		spriteBoard;

	// 初期の落下開始高さ
	[SerializeField] private float heightBegin;
	
	// 初期の落下時間
	[SerializeField] private float secFallDown;
	
	// ゆれ開始時間
	[SerializeField] private float secBeginSwing;
	
	// ゆれ始めの角度
	[SerializeField] private float angleZBegin;
	
	// ゆれの時間
	[SerializeField] private float secSwing;
	
	// ゆれの指数的線形補間の時間
	[SerializeField] private float secSwingLerp;

	// 上昇開始時間	
	[SerializeField] private float secBeginRise;

	// 上昇完了時間	
	[SerializeField] private float secRise;

	// フェードアウト時間
	[SerializeField] private float secFadeOut;
	
	// フェードイン時間
	[SerializeField] private float secFadeIn;
	
	// 回転開始時間
	[SerializeField] private float secFlipBegin;
	
	// 回転にかかる時間
	[SerializeField] private float secFlip;

	// 鳴らす鈴音
	private AudioClip gingle;

	// 裏面用の画像
	private string nameSpriteBack;

	//////////////////////////////////////////

	void Start ()
	{
		// Start runs after the object is created, so setters called right after instantiation
		// still take effect.
		StartCoroutine(CoUpdate());
	}

	public void SetPlayGingle(AudioClip gingle)
	{
		this.gingle = gingle;
	}

	/// <summary>
	/// With no back sprite, nameSpriteBack stays null and the flip is skipped entirely.
	/// </summary>
	public void SetBoardSprite(string nameSpriteFront, string nameSpriteBack = null)
	{
		spriteBoard.spriteName = nameSpriteFront;
		this.nameSpriteBack = nameSpriteBack;
	}

	/// <summary>
	/// The top window's X scale goes onto panelPosition, not onto this object, so the drop, rise
	/// and flip all work in that scaled space.
	/// </summary>
	public void Adjust()
	{
		// 表示するパネルウィンドウに追従させる
		UIPanelController	ctrl = UIPanelController.Get();
		UIPanel win = ctrl.GetPanelTop();
		float scale = win.transform.localScale.x;
		float posY = win.transform.localPosition.y;
		
		// 表示親をウィンドウにして、物理位置を合わせて、
		this.transform.parent = ctrl.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.up * posY;
		
		// 実際に動かす物の方には必要なスケールをセットする
		panelPosition.transform.localScale = Vector3.one * scale;
	}

	// コントロール用
	private IEnumerator CoUpdate ()
	{
		// 初期化
		panelPosition.transform.localPosition = Vector3.up * heightBegin;
		// Vector3.back gives z = -angleZBegin, the same value CoSwing produces on its first frame,
		// so the swing starts without a jump.
		panelRotation.transform.eulerAngles = Vector3.back * angleZBegin;

		// 画面を暗くするフェードアウトを開始
		screenFade.FadeOut(new Color(0.0f, 0.0f, 0.0f, 0.5f), secFadeOut, false);
		
		// 落下開始
		TweenPosition tp = TweenPosition.Begin(panelPosition.gameObject, secFallDown, Vector3.zero);
		tp.method = UITweener.Method.BounceIn;
		tp.ignoreTimeScale = false;

		// ぶらぶらさせる
		StartCoroutine(CoSwing());

		// 回転開始
		if (nameSpriteBack != null)
		{
			StartCoroutine(CoFlip());
		}
		
		// 上昇開始
		yield return StartCoroutine(CoRise());
			
		// 表示完了、消去
		Destroy(this.gameObject);
	}

	// 上昇開始
	private IEnumerator CoRise ()
	{
		// 上昇開始まで待つ
		yield return new WaitForSeconds(secBeginRise);
		
		// 上昇とフェードインを開始
		TweenPosition tp = TweenPosition.Begin(panelPosition.gameObject, secRise, Vector3.up * heightBegin);
		tp.method = UITweener.Method.EaseIn;
		tp.ignoreTimeScale = false;
		screenFade.FadeIn(secFadeIn, false);
		
		// 終了まで待つ
		yield return new WaitForSeconds(Mathf.Max(secRise, secFadeIn));
	}

	// 回転
	private IEnumerator CoFlip() 
	{
		// This is read when the coroutine starts, before the wait, so the flip returns to whatever
		// scale Adjust left.
		Vector3 scaleBase = panelPosition.transform.localScale;
		Vector3 scaleFlip = scaleBase;
		scaleFlip.x = 0;
		
		// 回転開始
		yield return new WaitForSeconds(secFlipBegin);
		// The first half squeezes X to zero so the board is edge-on when its image is swapped.
		TweenScale.Begin(panelPosition.gameObject, secFlip/2, scaleFlip).ignoreTimeScale = false;
		yield return new WaitForSeconds(secFlip/2);
		
		// 面切り替え
		spriteBoard.spriteName = nameSpriteBack;
		TweenScale.Begin(panelPosition.gameObject, secFlip/2, scaleBase).ignoreTimeScale = false;
	}

	// 吊り下げ
	private IEnumerator CoSwing() 
	{
		yield return new WaitForSeconds(secBeginSwing);
		if (gingle != null) 
		{
			audio.clip = gingle;
			audio.Play();
		}
		
		// ゆれたり収束させたりするループ
		float secCount = 0;
		while (secCount < secSwing)
		{
			// 収束させるレート計算
			float rate = 1.0f - (secCount/secSwing);
			
			// 角度取得
			Vector3 angles = panelRotation.transform.eulerAngles;
			
			// 角度を変化させる
			angles.z = angleZBegin * rate;
			// The amplitude falls linearly from angleZBegin to zero over secSwing, and the sine
			// has a period of 2*secSwingLerp. At secCount 0 the sine is -1, so angleZBegin 10
			// gives z = -10, and at secCount = secSwingLerp/2 the angle crosses zero.
			angles.z = angles.z * Mathf.Sin(Mathf.PI*((secCount/secSwingLerp) - 0.5f));
			
			// 角度反映
			panelRotation.transform.eulerAngles = angles;
			
			secCount += Time.deltaTime;
			
			// Waits one frame, and Time.deltaTime then advances the count by that frame's length.
			yield return 0;
		}
	}
}
