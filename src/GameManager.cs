/*
 * Runs one round of a falling-fruit game from the ready board to the result screen, and keeps the
 * score, the level, the combo and the game timer. A single coroutine, CoUpdate, steps through the
 * Sequence states. While a round is in play it advances the timer and starts CoGeneratorInGame,
 * which drops fruit through LeafsPanelController. Outside callers report catches and misses
 * through AddScore, GotFruit and FailedGetFruit. AddScore only raises isReadyForLevelUp; the
 * Update state shows the level-up board once nothing is falling, and the timer and the generator
 * wait until that board is gone. Pause and the tutorial coroutines both freeze play by setting
 * Time.timeScale to 0 and sharing timeScaleBefore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// States that CoUpdate moves through; its loop runs until the state becomes Max.
	/// </summary>
	private enum Sequence
	{
		Begin,
		Start,
		Update,
		Finish,
		Result,
		Max
	};

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Get returns null before Awake runs and after this
	/// object is destroyed.
	/// </summary>
	private static GameManager instance;

	[SerializeField]
	private TitleManager titleManager;
	[SerializeField]
	private GameSettings settingsDefaultPrefab;
	private GameSettings settings;
	[SerializeField]
	private FruitPanelController panelFruitPrefab;
	[SerializeField]
	private AnnouncePanelController panelAnnouncePrefab;
	[SerializeField]
	private float secWaitForDispReadyGo = 0.5f;
	[SerializeField]
	private float secWaitForResultFruit = 1.0f;
	[SerializeField]
	private Color colResultFruitFadeOut = new Color(0f, 0f, 0f, 0.5f);
	[SerializeField]
	private float secResultFruitFadeOut = 0.5f;
	[SerializeField]
	private float secWaitForScoreCount = 2.0f;
	[SerializeField]
	private int valueResultScoreCount;
	[SerializeField]
	private float secResultScoreCount;
	[SerializeField]
	private float secWaitForMyScoreSet = 1.0f;
	[SerializeField]
	private float secWaitForRecords = 1.0f;
	[SerializeField]
	private int numOfResultFallFruitMax;
	[SerializeField]
	private float secWaitForFallFruitResult;
	[SerializeField]
	private float secWaitForFinish = 1.0f;
	private AnnouncePanelController panelAnnounce;
	private RootPanelController panelRoot;
	private WorldPanelController panelWorld;
	private UIPanel panelObjects;
	private UIPanelController panelUI;
	private GaugePanelController panelGaugeTimer;
	private ScorePanelController panelScore;
	private LevelPanelController panelLevel;
	private ScreenFade screenFadeRoot;
	private ScreenFade screenFadeUI;
	
	private Sequence sequence;
	private int level;
	private int levelSum;
	private int score;
	private int scoreInLevel;
	private int scoreForNext;
	private int combo;
	private bool isReadyForFallClock;
	private bool isReadyForLevelUp;
	/// <summary>
	/// Elapsed round time compared against secFinishTime; AddSecBonusTime can lower it, which gives
	/// the player more time.
	/// </summary>
	private float secPresentTime;
	//有効時間すべて(Pauseを含まない)
	private float secProgressTime;
	//落下物を管理するためのクラス
	public class FallFruitCounter
	{
		/// <summary>
		/// Seconds and score gained since this fruit type last appeared; a threshold of 0 switches
		/// that condition off in IsReadyForAppear.
		/// </summary>
		public float secCount;
		public float secForAppear;
		public int scoreCount;
		public int scoreForAppear;
		public int numOfGot;

		//メソッド
		public bool IsReadyForAppear() { return ( secCount > secForAppear || secForAppear == 0 ) && ( scoreCount > scoreForAppear || scoreForAppear == 0 ); }
		public void Setup( float secForAppearSet, int scoreForAppearSet )
		{
			secForAppear = secForAppearSet;
			scoreForAppear = scoreForAppearSet;
			secCount = 0;
			scoreCount = 0;
		}

		/// <summary>
		/// Zeroes only the counters that passed a positive threshold, then recomputes secForAppear.
		/// With secForAppear 3, a new value of 5 and secCount 4: secCount becomes 0 and
		/// secForAppear becomes (5-3)+5 = 7. If the old secForAppear is at least the new value, the
		/// result is just the new value; AddScore relies on this when it passes the current
		/// threshold back in.
		/// </summary>
		public void Reset( float secForAppearSet, int scoreForAppearSet )
		{
			if( secCount > secForAppear && secForAppear > 0 ) { secCount = 0; }
			if( scoreCount > scoreForAppear && scoreForAppear > 0 ) { scoreCount = 0; }
			if( secForAppear < secForAppearSet ) { secForAppear = secForAppearSet - secForAppear; }
			else { secForAppear = 0; }
			secForAppear += secForAppearSet;
			scoreForAppear = scoreForAppearSet;
		}
	};
	private Dictionary<GameSettings.FruitData.Type, FallFruitCounter> fallFruitCounters;

	private float secFinishTime;
	private List<GameSettings.FruitData.Type> gotTypes = new List<GameSettings.FruitData.Type>();
	private bool isTutorial;
	[SerializeField]
	private PushPanelController panelPushPrefab;
	private PushPanelController panelPush;
	//スローモーション
	[SerializeField]
	private Color colCapture;
	[SerializeField]
	private float secFadeInCapture;
	[SerializeField]
	private float secForCapture;
	[SerializeField]
	private bool isCrossFade;
	private bool isSlowMotion;
	private float timeScaleBefore;
	private bool isPause;
	private float heightResultGround;

	//State
	public static GameManager Get() { return instance; }
	public GameSettings GetSettingsDefault() { return settingsDefaultPrefab; }
	public int GetLevel() { return level; } //内部値
	public int GetLevelSum() { return levelSum; } //表示用
	public int GetScore() { return score; }
	/// <summary>
	/// Also handles levelling and fruit appearance. Only one level is gained per call. With
	/// scoreForNext 100, scoreInLevel 90 and +30, scoreInLevel becomes 120, drops to 20 carried
	/// over, and the level rises by one.
	/// </summary>
	public void AddScore( int addScore )
	{
		//第一に、普通の足し算。
		score += addScore;
		//第二に、減点なら赤のフェード。
		if( addScore < 0 ) {
			screenFadeUI.Flash( new Color( 1.0f, 0.0f, 0.0f, 0.5f ), 0.5f );
		}
		//第三に、レベル内のスコアに足し算。
		scoreInLevel += addScore;
		//第四に、scoreInLevelが必要スコアを超えていた場合、超過分を残して次のレベルに上げる。
		if( scoreInLevel >= scoreForNext ) {
			scoreInLevel -= scoreForNext;
			// levelSum is the displayed level and stops at 99; level indexes the level data and
			// stops at the last entry, so later level-ups repeat that entry's scoreQualifyNext.
			levelSum = Mathf.Min( levelSum + 1, 99 );
			level = Mathf.Min( level + 1, settings.NumOfLevelDatas() - 1 );
			scoreForNext = settings.GetLevelData( level ).scoreQualifyNext;
			//レベルが上がったら時計フラグを立てる。
			if( settings.IsFallClockAtLevelUp() ) { isReadyForFallClock = true; }
			//だが、レベルアップ判定は判定を持ってるUpdateで受け取りたいから、ここではフラグしか立てない。
			isReadyForLevelUp = true;
			panelLevel.SetValueLevel( levelSum );
		}
		panelScore.SetValueScore( score );
		//FallFruitCounterに必要スコアを加算する。
		foreach( KeyValuePair<GameSettings.FruitData.Type, FallFruitCounter> pair in fallFruitCounters ) {
			FallFruitCounter counter = pair.Value;
			// Negative scores also reduce scoreCount, which pushes back score-triggered
			// appearances.
			counter.scoreCount += addScore;
			//出現させるのは、レベルアップした直後じゃないか、そのフルーツがプラスの活躍をするものの場合だけ。
			if( counter.scoreForAppear > 0 && counter.scoreCount > counter.scoreForAppear ) {
				GameSettings.FruitData data = GameSettings.Get().GetTypeFruit( pair.Key );
				// While a level-up is pending, only positive fruit are dropped, so nothing
				// negative falls just before the board.
				if( !isReadyForLevelUp || data.IsPositiveFruit() ) {
					LeafsPanelController.Get().SwingAnyLeaf( pair.Key );
					// Passing the counter's own thresholds keeps the time threshold unchanged and
					// restarts only the score count.
					counter.Reset( counter.secForAppear, counter.scoreForAppear );
				}
			}
		}
	}
	public int GetNumOfCombo() { return combo; }
	/// <summary>
	/// Ignored during slow motion, so fever fruit neither count toward the results nor build a
	/// combo.
	/// </summary>
	public void GotFruit( GameSettings.FruitData.Type type )
	{
		if( isSlowMotion ) { return; }
		//「誰を獲った」をディクショナリに記録する。
		fallFruitCounters[ type ].numOfGot++;
		//コンボを加算して、
		combo++;
		if( combo >= 3 && SaveDataManager.Get().IsOffFlag( GameFlag.Tutorial_Combo ) ) { StartCoroutine( CoTutorial( GameFlag.Tutorial_Combo ) ); }
		//次に、コンボ数を評価して、フィーバーするかどうかと、しなかったらコンボ表示の更新を決める。
		int comboForShake = settings.GetNumOfComboForShake();
		// A setting of 0 or less turns the fever off. With 5, the fifth catch in a row clears the
		// combo display, flashes white, drops the Nikukyuu type and resets combo to 0 instead of
		// showing the fifth fruit.
		if( comboForShake > 0 && combo >= comboForShake ) {
			gotTypes.Clear();
			panelUI.GetPanelCombo().HideFruits();
			screenFadeUI.Flash( new Color( 1.0f, 1.0f, 1.0f, 0.5f ), 0.5f );
			LeafsPanelController.Get().SwingAnyLeaf( GameSettings.FruitData.Type.Nikukyuu );
			combo = 0;
		}
		else {
			gotTypes.Add( type );
			panelUI.GetPanelCombo().DispFruits( gotTypes.ToArray() );
		}
	}
	/// <summary>
	/// Waits one frame at a time until a press ends the tutorial, then records the flag so this
	/// tutorial is not shown again. If PlayTutorial refuses, the flag stays off and the tutorial
	/// can play later.
	/// </summary>
	private IEnumerator CoTutorial( GameFlag flag )
	{
		if( PlayTutorial( flag ) ) {
			while( IsTutorial() ) {
				if( screenFadeRoot.IsPressNow() ) { StopTutorial(); }
				else { yield return 0; }
			}
			SaveDataManager.Get().OnFlag( flag );
		}
	}
	private IEnumerator CoTutorial_Time()
	{
		if( PlayTutorial( GameFlag.Tutorial_Time ) ) {
			TimerPanelController panelTimer = panelUI.GetPanelTimer();
			Vector3 pos = panelTimer.transform.localPosition;
			//ハイライトのために深さだけ変更し、終わったら元の深さに戻す。
			float depth = pos.z;
			// Moves the timer panel to the highlight depth so it shows above the tutorial dim; the
			// saved z is restored afterwards.
			pos.z = panelRoot.GetTutorialHighlightDepth();
			panelTimer.transform.localPosition = pos;
			while( IsTutorial() ) {
				if( screenFadeRoot.IsPressNow() ) { StopTutorial(); }
				else { yield return 0; }
			}
			pos.z = depth;
			panelTimer.transform.localPosition = pos;
			SaveDataManager.Get().OnFlag( GameFlag.Tutorial_Time );
		}
	}
	private IEnumerator CoTutorial_Shake()
	{
		if( PlayTutorial( GameFlag.Tutorial_Shake ) ) {
			//深さだけ調整して押せるようにする。
			Vector3 pos = panelPush.transform.localPosition;
			pos.z = panelRoot.GetTutorialHighlightDepth();
			panelPush.transform.localPosition = pos;
			//チュートリアルの終了条件を満たすまで、
			while( true ) {
				if( panelPush.IsPushedNow() ) {
					panelWorld.Shake();
					StopTutorial();
					break;
				}
				yield return 0;
			}
			SaveDataManager.Get().OnFlag( GameFlag.Tutorial_Shake );
		}
	}
	/// <summary>
	/// A miss breaks the combo: the caught-fruit list and its display are cleared along with the
	/// count.
	/// </summary>
	public void FailedGetFruit()
	{
		gotTypes.Clear();
		panelUI.GetPanelCombo().HideFruits();
		combo = 0;
	}
	public bool IsReadyForLevelUp() { return isReadyForLevelUp; }
	public float GetSecPresentTime() { return secPresentTime; }
	/// <summary>
	/// Subtracting from elapsed time adds time left; the floor of 0 means a bonus can never raise
	/// the remaining time above the full round.
	/// </summary>
	public void AddSecBonusTime( float secBonus ) { secPresentTime = Mathf.Max( 0, secPresentTime - secBonus ); }
	//実行
	//ゲームは、
	private void Reset()
	{
		//time scaleも、
		Time.timeScale = 1.0f;
		//BGMも戻す。
		SoundPlayer.StopBGM();
		//FallFruitCounterにデータを詰め込む。
		foreach( GameSettings.FruitData data in settings.GetFruitDatas() ) {
			float sec = data.secAppearSpan;
			float secDrawn = sec * settings.GetRateSecAppearFruitSpan();
			FallFruitCounter counter = fallFruitCounters[ data.type ];
			// The first time threshold is drawn between secAppearSpan and secAppearSpan times the
			// span rate. For example, 4 and a rate of 1.5 give a value in 4 to 6.
			counter.Setup( Random.Range( sec, secDrawn ), data.scoreAppearSpan );
			counter.numOfGot = 0;
		}
		//変数は必要最小限Reset...
		level = 0;
		levelSum = level + 1;
		combo = 0;
		score = 0;
		scoreInLevel = 0;
		scoreForNext = settings.GetLevelData( level ).scoreQualifyNext;
		secPresentTime = 0;
		secProgressTime = 0;
		panelGaugeTimer.SetGaugeScaleRate( 1.0f );
		//すべてを非表示にしておいて、
		StopSlowMotion();
		HideGamePanel();
		panelScore.SetValueScore( score );
		panelLevel.SetValueLevel( levelSum );
		isReadyForFallClock = false;
		isReadyForLevelUp = false;
		// Removes any push panel left from the previous round, so DispPush can create a new one.
		if( panelPush != null ) {
			Destroy( panelPush.gameObject );
			panelPush = null;
		}
	}
	private void HideGamePanel()
	{
		panelUI.HidePanelGame();
		panelUI.HidePauseMenu();
		panelUI.HidePanelResult();
		panelUI.HidePanelCountDown();
		if( panelAnnounce != null ) { Destroy( panelAnnounce.gameObject ); }
	}

	//Mono
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start()
	{
		//Comp, Root Componentを、事前に取得しておく。
		panelRoot = RootPanelController.Get();
		panelWorld = panelRoot.GetWorldPanel();
		panelObjects = panelWorld.GetObjectsPanel();
		screenFadeRoot = panelRoot.GetScreenFade();
		panelUI = UIPanelController.Get();
		screenFadeUI = panelUI.GetScreenFade();
		panelScore = panelUI.GetPanelScore();
		panelLevel = panelUI.GetPanelLevel();
		panelGaugeTimer = panelUI.GetPanelTimer().GetPanelGauge();
		//Settingsを取得しておく。
		settings = GameSettings.Get();
		//FallFruitCounterの初期化も済ませておく。
		fallFruitCounters = new Dictionary<GameSettings.FruitData.Type, FallFruitCounter>();
		foreach( GameSettings.FruitData data in settings.GetFruitDatas() ) {
			fallFruitCounters[ data.type ] = new FallFruitCounter();
		}
		//終了時間はここで取得して、
		secFinishTime = settings.GetSecFinishTime();
		//更新処理を開始する。
		StartCoroutine( "CoUpdate" );
	}
	//フルーツタイプを抽選する。
	private GameSettings.FruitData.Type DrawFallFruitType()
	{
		GameSettings.FruitData.Type result = GameSettings.FruitData.Type.Max;
		if( isReadyForFallClock ) {
			isReadyForFallClock = false;
			result = GameSettings.FruitData.Type.Clock;
		}
		else {
			float bigInterval = -1;
			foreach( GameSettings.FruitData data in settings.GetFruitDatas() ) {
				// A negative levelNecessityAppear removes the type from the draw entirely; a
				// levelLimitAppear of 0 means no upper level limit.
				if( data.levelNecessityAppear < 0 || data.levelLimitAppear > 0 && level > data.levelLimitAppear ) { continue; }
				FallFruitCounter counter = fallFruitCounters[ data.type ];
				//出現可能なもののうち、出現間隔が最も長いものを選ぶ。
				if( counter.IsReadyForAppear() && bigInterval < data.secAppearSpan ) {
					bigInterval = data.secAppearSpan;
					result = data.type;
				}
			}
			GameSettings.FruitData resultData = settings.GetTypeFruit( result );
			float sec = resultData.secAppearSpan;
			float secDrawn = sec * settings.GetRateSecAppearFruitSpan();
			// The winner's counter is given a fresh random threshold before any redraw, so a
			// redraw starts from its reset state.
			fallFruitCounters[ result ].Reset( Random.Range( sec, secDrawn ), resultData.scoreAppearSpan );
			//レアリティに当たった場合は抽選し直す。
			if( resultData.rarity > 0 && Random.Range( 0, 100 ) < resultData.rarity ) { result = DrawFallFruitType(); }
		}
		return result;
	}
	//更新処理。
	private IEnumerator CoUpdate()
	{
		sequence = Sequence.Begin;
		while( sequence != Sequence.Max ) {
			switch( sequence ) {
			case Sequence.Begin:
				//ゲーム終わった後に再開することもあるからここでコルーチンを止めとく。
				StopCoroutine( "CoGeneratorInGame" );
				StopCoroutine( "CoGeneratorInResult" );
				// Waits for any fade started by Restart to finish, so the leftover fruit are
				// destroyed while the screen is faded out.
				while( screenFadeRoot.IsFadeActive() ) { yield return 0; }
				Reset();
				panelUI.GetPanelCombo().HideFruits();
				panelUI.DispPanelGame();
				if( screenFadeRoot.IsFadedOut() ) {
					//ゲーム終わった後だけ起動するやつだから。
					foreach( Transform fruit in panelObjects.transform ) { Destroy( fruit.gameObject ); }
					screenFadeRoot.FadeIn();
				}
				yield return new WaitForSeconds( secWaitForDispReadyGo );
				DispAnnounceBoard( "ready", "go" );
				while( panelAnnounce != null ) { yield return 0; }
				SoundPlayer.PlayBGM( settings.GetBGMInGame() );
				// The time tutorial runs before the generator starts, and the timescale of 0
				// freezes play while it shows.
				if( SaveDataManager.Get().IsOffFlag( GameFlag.Tutorial_Time ) ) { yield return StartCoroutine( CoTutorial_Time() ); }
				StartCoroutine( "CoGeneratorInGame" );
				sequence = Sequence.Update;
				break;
			case Sequence.Update:
				// While a tutorial is open the frame does nothing more, so the timer and fall
				// counters are held.
				if( IsTutorial() ) { break; }
				if( panelPush != null ) {
					if( SaveDataManager.Get().IsOffFlag( GameFlag.Tutorial_Shake ) ) { yield return StartCoroutine( CoTutorial_Shake() ); }
					else {
						if( panelPush.IsPushedNow() ) { panelWorld.Shake(); }
					}
				}
				//まずはシェイクしたかどうかを
				if( panelWorld.IsShakeNow() ) { StartCoroutine( "CoShake" ); }
				//出現条件を満たしたものの落下用タイマーを進める
				foreach( GameSettings.FruitData data in settings.GetFruitDatas() ) {
					// A type's fall timer only runs once the score, the unpaused elapsed time and
					// the level all reach that type's entry values.
					if( score >= data.scoreForAppear && secProgressTime >= data.timeForAppear && level >= data.levelNecessityAppear ) { fallFruitCounters[ data.type ].secCount += Time.deltaTime; }
				}
				//何も落下していなければレベルアップを表示する。
				if( isReadyForLevelUp && !IsFallingAnything() ) {
					StopSlowMotion();
					DispAnnounceBoard( "levelup", null, settings.GetSELevelUp() );
					isReadyForLevelUp = false;
				}
				float secTimerSpeed = settings.GetLevelData( level ).secTimerSpeed;
				// The timer stops while a level-up is pending or any announce board is up; Unity's
				// null check treats a destroyed board as null.
				if( isReadyForLevelUp || panelAnnounce != null ) { secTimerSpeed = 0; }
				secPresentTime += Time.deltaTime * secTimerSpeed;
				secProgressTime += Time.deltaTime * secTimerSpeed;
				// When time runs out the round does not end until every fruit has landed, so fruit
				// already in the air can still score.
				if( secPresentTime >= secFinishTime ) {
					secPresentTime = secFinishTime;
					panelGaugeTimer.SetGaugeScaleRate( 0 );
					//落下中のものがなくなってから終了する。
					if( !IsFallingAnything() ) {
						//ここで終了シーケンスに移る
						sequence = Sequence.Finish;
					}
				}
				else {
					// The gauge shows the time left as a fraction. A 60 second round with 15
					// seconds used shows 0.75.
					float rate = ( secFinishTime - secPresentTime ) / secFinishTime;
					panelGaugeTimer.SetGaugeScaleRate( rate );
					//後半はBGMのピッチを上げる。
					float pitch = 1.0f;
					float half = secFinishTime / 2;
					// Pitch rises linearly over the second half, from 1.0 to 1.2. At 45 of 60
					// seconds it is 1 + 0.2 * 15/30 = 1.1.
					if( secPresentTime > half ) { pitch += 0.2f * ( ( secPresentTime - half ) / half ); }
					SoundPlayer.SetBGMPitch( pitch );
				}
				break;
			case Sequence.Finish:
				SoundPlayer.StopBGM();
				StopCoroutine( "CoGeneratorInGame" );
				panelUI.GetPanelCombo().HideFruits();
				if( panelPush != null ) {
					Destroy( panelPush.gameObject );
					panelPush = null;
				}
				DispAnnounceBoard( "finish", null, settings.GetSEFinish() );
				yield return new WaitForSeconds( secWaitForResultFruit );
				List<int> scores = SaveDataManager.Get().GetScoreList();
				// The new score is added and the list sorted in descending order. IndexOf returns
				// the first match, so a tie takes the higher rank: [500, 300] plus 300 gives rank
				// 1.
				scores.Add( score );
				scores.Sort();
				scores.Reverse();
				int myRank = scores.IndexOf( score );
				SaveDataManager.Get().SetScoreList( scores );
				Dictionary<GameSettings.FruitData.Type, int> numOfGotFruits = SaveDataManager.Get().GetNumOfGotFruits();
				foreach( KeyValuePair<GameSettings.FruitData.Type, FallFruitCounter> pair in fallFruitCounters ) {
					GameSettings.FruitData data = GameSettings.Get().GetTypeFruit( pair.Key );
					// Only real fruit that were caught this round are added to the saved totals.
					if( data.IsFruit() && pair.Value.numOfGot > 0 ) {
						int num = pair.Value.numOfGot;
						if( numOfGotFruits.ContainsKey( pair.Key ) ) { num += numOfGotFruits[ pair.Key ]; }
						numOfGotFruits[ pair.Key ] = num;
					}
				}
				SaveDataManager.Get().Save();
				screenFadeUI.FadeOut( colResultFruitFadeOut, secResultFruitFadeOut );
				panelUI.HidePanelGame();
				StartCoroutine( "CoGeneratorInResult" );
				yield return new WaitForSeconds( secWaitForScoreCount );
				panelUI.DispPanelResult();
				ResultPanelController resultPanel = panelUI.GetPanelResult();
				resultPanel.DispForResult();
				resultPanel.DispMyScorePanel();
				resultPanel.HideRecordsPanel();
				resultPanel.HideButtonsPanel();
				MyScorePanelController myScorePanel = resultPanel.GetMyScorePanel();
				myScorePanel.ToScoreCount();
				myScorePanel.HideBestRecord();
				myScorePanel.SetScore( 0 );
				audio.clip = settings.GetSEScoreCount();
				int scoreCount = 0;
				// Counts up by valueResultScoreCount every secResultScoreCount, and any key jumps
				// straight to the final score. Score 250 in steps of 100 shows 100, 200 and 250; a
				// score of 0 skips the loop.
				while( scoreCount < score ) {
					if( Input.anyKeyDown ) { scoreCount = score; }
					scoreCount += valueResultScoreCount;
					scoreCount = Mathf.Min( scoreCount, score );
					myScorePanel.SetScore( scoreCount, scoreCount == score );
					audio.Play();
					yield return new WaitForSeconds( secResultScoreCount );
				}
				yield return new WaitForSeconds( secWaitForMyScoreSet );
				myScorePanel.ToDispRecords();
				yield return new WaitForSeconds( secWaitForRecords );
				RecordsPanelController recordsPanel = resultPanel.GetRecordsPanel();
				recordsPanel.SetRecords( scores.ToArray(), myRank );
				resultPanel.DispRecordsPanel();
				recordsPanel.Play();
				while( recordsPanel.IsPlaying() ) { yield return 0; }
				yield return new WaitForSeconds( secWaitForFinish );
				// Best Recordが出たときだけ、
				if( myRank == 0 ) {
					myScorePanel.DispBestRecord();
					audio.clip = settings.GetSEBestRecord();
					audio.Play();
				}
				// Waits for the count or best-record sound to end, unless a key is pressed.
				while( audio.isPlaying ) {
					if( Input.anyKeyDown ) { break; }
					yield return 0;
				}
				// The first five ranks (0 to 4) get the record music.
				if( myRank < 5 ) { SoundPlayer.PlayBGM( settings.GetBGMResultRecord() ); }
				else { SoundPlayer.PlayBGM( settings.GetBGMResultNormal() ); }
				resultPanel.DispButtonsPanel();
				sequence = Sequence.Result;
				break;
			case Sequence.Result:
				break;
			}
			yield return 0;
		}
	}
	/// <summary>
	/// True from the start of Finish, so callers see the result state while the results are still
	/// being shown.
	/// </summary>
	public bool IsResult() { return sequence == Sequence.Finish || sequence == Sequence.Result; }
	//結果処理中、落下物が落ちてくる。
	private IEnumerator CoGeneratorInResult()
	{
		SetResultGroundHeight( settings.GetHeightGround() );
		//候補のリストを作って、
		List<GameSettings.FruitData.Type> entries = new List<GameSettings.FruitData.Type>();
		//獲った数だけ入れる。
		foreach( KeyValuePair<GameSettings.FruitData.Type, FallFruitCounter> pair in fallFruitCounters ) {
			GameSettings.FruitData data = GameSettings.Get().GetTypeFruit( pair.Key );
			if( data.IsFruit() && pair.Value.numOfGot > 0 ) {
				for( int i = 0 ; i < pair.Value.numOfGot ; i++ ) { entries.Add( pair.Key ); }
			}
		}
		//そして候補からフルーツを抽選する。同じ回数落とす.
		int count = 0;
		while( entries.Count > 0 && count < numOfResultFallFruitMax ) {
			int entryIndex = Random.Range( 0, entries.Count );
			GameSettings.FruitData.Type type = entries[ entryIndex ];
			CreateResultFruit( type );
			entries.RemoveAt( entryIndex );
			yield return new WaitForSeconds( secWaitForFallFruitResult );
			count++;
		}
	}
	public bool IsTutorial() { return isTutorial; }
	/// <summary>
	/// Refuses while a tutorial is already open or the game is paused. A timescale that is already
	/// 0 is not saved, so the scale from before the freeze is the one restored.
	/// </summary>
	public bool PlayTutorial( GameFlag flag )
	{
		if( isTutorial || isPause ) { return false; }
		screenFadeRoot.FadeOut( new Color( 0f, 0f, 0f, 0.5f ), 0.25f );
		panelUI.DispTutorial( flag );
		if( Time.timeScale != 0 ) { timeScaleBefore = Time.timeScale; }
		Time.timeScale = 0;
		isTutorial = true;
		return true;
	}
	/// <summary>
	/// Restores the timescale saved by PlayTutorial or Pause.
	/// </summary>
	public void StopTutorial()
	{
		Time.timeScale = timeScaleBefore;
		panelUI.HideTutorial();
		screenFadeRoot.FadeIn( 0.25f );
		isTutorial = false;
	}
	//制御
	private void CreateResultFruit( GameSettings.FruitData.Type type )
	{
		Vector3 pos = panelUI.GetPanelTop().transform.localPosition;
		// Spreads the fruit at random across the screen width, centred on the top panel. For a
		// width of 800 the x offset falls between -400 and +400.
		pos.x += Screen.width * Random.value - Screen.width / 2;
		pos.y = heightResultGround + GameSettings.Get().GetHeightAppearFruitInResult();
		pos.z += panelUI.transform.localPosition.z + 5f;
		FruitPanelController panel = Instantiate( panelFruitPrefab ) as FruitPanelController;
		panel.transform.parent = panelObjects.transform;
		panel.transform.localPosition = pos;
		panel.transform.localScale = Vector3.one;
		panel.Appear( type );
	}
	/// <summary>
	/// The board removes itself when it is done. Callers then wait for panelAnnounce to compare as
	/// null, which Unity reports for a destroyed object.
	/// </summary>
	private void DispAnnounceBoard( string nameSpriteFront, string nameSpriteBack = null, AudioClip clip = null )
	{
		panelAnnounce = Instantiate( panelAnnouncePrefab ) as AnnouncePanelController;
		panelAnnounce.Adjust();
		if( clip != null ) { panelAnnounce.SetPlayGingle( clip ); }
		if( nameSpriteFront != null ) { panelAnnounce.SetBoardSprite( nameSpriteFront, nameSpriteBack ); }
	}
	public void DispPush()
	{
		// Only one push panel exists at a time.
		if( panelPush != null ) { return; }
		panelPush = Instantiate( panelPushPrefab ) as PushPanelController;
		panelPush.Adjust();
	}
	/// <summary>
	/// Reports whether anything is still in the air: swinging leaves, fruit falling from leaves,
	/// fruit still active under the objects panel, or a clock that has yet to drop.
	/// </summary>
	private bool IsFallingAnything()
	{
		LeafsPanelController leafsPanel = LeafsPanelController.Get();
		bool isFallingFruit = false;
		foreach( Transform child in panelObjects.transform ) {
			// This assumes every child of the objects panel carries a FruitPanelController.
			FruitPanelController panel = child.gameObject.GetComponent<FruitPanelController>();
			if( panel.IsFruitActive() ) {
				isFallingFruit = true;
				break;
			}
		}
		// A clock set by a level-up falls only after the level-up board, so it does not hold that board back.
		return leafsPanel.IsSwingAnyLeaf() || leafsPanel.IsFallAnyFruit() || ( isReadyForFallClock && !isReadyForLevelUp ) || isFallingFruit;
	}
	//ゲーム空間のフルーツ生成コルーチン。ゲーム開始後のみ呼び出し。
	private IEnumerator CoGeneratorInGame()
	{
		while( true ) {
			//リストの設定を受けて、
			float secSpan = settings.GetSecFallFruitSpan();
			int numOfFruit = settings.GetLevelData( level ).numOfFallFruits;
			// The span is split over the fruit with random deviation. The first fruit falls at
			// once and the last takes whatever is left, so the spans always add up to secSpan.
			// With a span of 10, 4 fruit and no deviation, the gaps are 0, 3.33, 3.33 and 3.33;
			// a lone fruit waits the whole span.
			float restSecSpan = secSpan;
			List<float> secFallSpans = new List<float>();
			//落下データを吐く
			for( int i = 0 ; i < numOfFruit ; i++ ) {
				int restNumOfFruit = numOfFruit - i;
				//間隔に揺らぎを持たせて、
				float deviation = settings.GetDeviationOfFallSpan();
				// Each gap is scaled by a random factor in 1 ± deviation before the first and last
				// fixes are applied.
				float rate = 1.0f + Random.Range( -deviation, deviation );
				float sec = ( restSecSpan / restNumOfFruit ) * rate;
				//最初は間髪いれずに、最後は残り時間すべて。
				if( i == 0 ) { sec = 0; }
				if( i == numOfFruit - 1 ) { sec = restSecSpan; }
				restSecSpan -= sec;
				secFallSpans.Add( sec );
			}
			//デバッグ情報を記録して、
			DebugWindowFallSpan.SetSecFallSpans( secFallSpans );
			float secSum = 0;
			//そしてリストに合わせて調整して呼び出し
			foreach( float sec in secFallSpans ) {
				float count = 0;
				while( count < sec ) {
					DebugWindowFallSpan.SetSecFallCount( secSum + count );
					count += Time.deltaTime;
					yield return 0;
				}
				secSum += sec;
				// Drops pause while a level-up or any announce board is pending.
				while( isReadyForLevelUp || panelAnnounce != null ) { yield return 0; }
				// After time runs out, only a pending clock can still drop. Otherwise the batch
				// ends, and the outer loop waits the interval and starts the next batch.
				if( secPresentTime < secFinishTime || isReadyForFallClock ) { LeafsPanelController.Get().SwingAnyLeaf( DrawFallFruitType() ); }
				else { break; }
			}
			yield return new WaitForSeconds( settings.GetSecFallFruitInterval() );
		}
	}
	//同じPickUp Fruitsを落とすとき、その間隔を獲るために外部に処理を出しておく。
	public float GetSecWaitForFallFruit() { return Random.Range( settings.GetSecWaitForFallFruitMin(), settings.GetSecWaitForFallFruitMax() ); }
	/// <summary>
	/// Starts the fever. Slow motion is restarted, the push panel is faded out, and every fever
	/// fruit type is given to the leaves in random order, round-robin. With 5 types and 3 leaves,
	/// leaves 0, 1 and 2 swing, the code waits the shake delay, then leaves 0 and 1 swing. The
	/// first leaf of each round is flagged true.
	/// </summary>
	private IEnumerator CoShake()
	{
		//シェイクでフィーバーしたらスローモーションにする。
		StopSlowMotion();
		StartCoroutine( "CoSlowMotion" );
		//押すGUIを出したままスローモーションになっても困るから、
		if( panelPush != null ) {
			panelPush.FadeOut();
			panelPush = null;
		}
		//フィーバー中のフルーツを全種取得しておいて、
		GameSettings.FruitData.Type[] types = settings.GetFruitTypesInFever();
		//抽選で選ぶように実装。
		List<GameSettings.FruitData.Type> entries = new List<GameSettings.FruitData.Type>();
		for( int i = 0 ; i < types.Length ; i++ ) { entries.Add( types[ i ] ); }
		LeafsPanelController leafsPanel = LeafsPanelController.Get();
		int leafIndex = 0;
		while( entries.Count > 0 ) {
			int index = Random.Range( 0, entries.Count );
			leafsPanel.SwingIndexLeaf( leafIndex, entries[ index ], leafIndex == 0 );
			entries.RemoveAt( index );
			leafIndex = ( leafIndex + 1 ) % leafsPanel.GetNumSwingLeafs();
			if( leafIndex == 0 ) { yield return new WaitForSeconds( settings.GetSecDelayFallFruitsInShake() ); }
		}
	}
	public bool IsSlowMotion() { return isSlowMotion; }
	private IEnumerator CoSlowMotion()
	{
		// Set before the initial wait, so GotFruit already ignores catches during the lead-in.
		isSlowMotion = true;
		yield return new WaitForSeconds( settings.GetSecWaitForSlowMotion() );
		if( SaveDataManager.Get().IsOffFlag( GameFlag.Tutorial_Fever ) ) { yield return StartCoroutine( CoTutorial( GameFlag.Tutorial_Fever ) ); }
		Time.timeScale = settings.GetTimeScaleSlowMotion();
		float secBegin = Time.time;
		//開始時間から規定の秒数が経過するまで。
		while( Time.time < secBegin + settings.GetSecSlowMotion() ) {
			if( isCrossFade ) {
				//クロスフェードの応酬。
				CrossFade.Capture( colCapture );
				yield return 0;
				CrossFade.FadeIn( secFadeInCapture );
				// WaitForSeconds counts scaled time, so multiplying by the timescale makes each
				// capture last secForCapture real seconds.
				yield return new WaitForSeconds( secForCapture * Time.timeScale );
			}
			else { yield return 0; }
		}
		StopSlowMotion();
	}
	/// <summary>
	/// Does nothing unless slow motion is active. Otherwise it restores a timescale of 1 and stops
	/// the coroutine by the name used to start it.
	/// </summary>
	private void StopSlowMotion()
	{
		if( isSlowMotion ) {
			Time.timeScale = 1.0f;
			isSlowMotion = false;
			StopCoroutine( "CoSlowMotion" );
		}
	}
	//UI応答処理
	public void Pause()
	{
		isPause = true;
		SoundPlayer.Play( settings.GetSEButton() );
		// A timescale of 0 from an open tutorial is not saved, so the pre-tutorial scale is the
		// one restored.
		if( Time.timeScale != 0 ) { timeScaleBefore = Time.timeScale; }
		Time.timeScale = 0;
		panelUI.DispPauseMenu();
	}
	public void Resume()
	{
		isPause = false;
		SoundPlayer.Play( settings.GetSEButton() );
		Time.timeScale = timeScaleBefore;
		panelUI.HidePauseMenu();
	}
	/// <summary>
	/// The root fade-out leads CoUpdate's Begin state to destroy the old fruit and fade back in.
	/// The new CoUpdate stops both generators before resetting.
	/// </summary>
	public void Restart()
	{
		isPause = false;
		SoundPlayer.Play( settings.GetSEButton() );
		screenFadeRoot.FadeOut( 0.25f );
		StopCoroutine( "CoUpdate" );
		StartCoroutine( "CoUpdate" );
	}
	/// <summary>
	/// Leftover fruit are made uncatchable rather than destroyed. The title manager is created
	/// before this object is destroyed, and OnDestroy then clears the instance.
	/// </summary>
	public void Exit()
	{
		isPause = false;
		SoundPlayer.Play( settings.GetSEButton() );
		Reset();
		foreach( Transform child in panelObjects.transform ) {
			child.GetComponent<FruitPanelController>().DisableGet();
		}
		Instantiate( titleManager );
		Destroy( gameObject );
	}
	void OnDestroy()
	{
		instance = null;
	}
	public void SetResultGroundHeight( float height ) { heightResultGround = height; }
	public float GetResultGroundHeight() { return heightResultGround; }
};
