/*
 * Drives whole features of the game end to end. Each test loads the scene with chosen saved data,
 * then runs frames through Until until the game reaches a state, and checks visibility, labels,
 * playing clips and the trace text written while objects change. Taps and catches go through Host,
 * so they reach only objects that are shown and can be hit. Game state is read through the
 * singletons' Get methods, which can return null once their part of the scene is gone. The trace
 * only grows, so its checks hold for anything logged since Load.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using FruitType = GameSettings.FruitData.Type;

/// <summary>One test a feature of the game, each from its start, through the host's scene and frames.</summary>
public class FeatureTests : GameTest
{
	[Fact]
	public void Title_PlaysItsMusicAndLogoThenShowsTheMenu()
	{
		Load();
		// One frame is enough for the title music to start while the top logo shows; the menu
		// appears only after further frames.
		Host.Frame();
		Assert.Equal("bgm_title", Clip("BGM"));
		Assert.True(Visible("TitleTop"));
		Assert.False(Visible("TitleMenu"));
		Until(() => Visible("TitleMenu"));
		// On this platform the sound panel shows and the Game Center panel stays hidden; RuleTests
		// checks the iPhone case.
		Assert.True(Visible("Sound"));
		Assert.False(Visible("GameCenter"));
	}

	[Fact]
	public void StartFromTheMenu_CreatesTheGameAndShowsReadyGo()
	{
		// flags 255 marks every tutorial as seen, so no tutorial stops the round.
		Load("flags 255");
		Until(() => Visible("TitleMenu"));
		Assert.True(Host.Tap("StartButton"));
		Until(() => GameManager.Get() != null);
		// The title manager is gone once the game manager exists.
		Assert.True(TitleManager.Get() == null);
		Assert.False(Visible("TitleMenu"));
		// The board turns to its back while edge-on, not once it is full width again.
		Until(() => Live("Board") != null && Live("Board").GetComponent<UISprite>().spriteName == "go");
		// On the first frame that shows go, the position's x scale is under half its y scale, so
		// the flip is still mid-turn.
		Assert.True(Live("Position").transform.localScale.x < Live("Position").transform.localScale.y / 2);
		Until(() => Clip("BGM") == "bgm_ingame");
		Assert.Contains("sprite Board: ready", trace.ToString());
		Assert.Contains("sprite Board: go", trace.ToString());
		// Level 01 shows at the start, and the score is padded to seven digits.
		Assert.Contains("label Level: Level 01", trace.ToString());
		Assert.Contains("label Score: Score 0000000", trace.ToString());
		Assert.True(Visible("GameTop"));
		// The gauge's full width is read before any fruit falls; it has shrunk by the time the
		// first fruit is live.
		float full = Live("GaugeSprite").transform.localScale.x;
		Until(() => Fruit().Length > 0);
		Assert.True(Live("GaugeSprite").transform.localScale.x < full);
	}

	[Fact]
	public void Catch_ScoresShowsTheBonusAndAddsToTheCombo()
	{
		StartRound();
		// Waits for a fruit whose sprite collider is on, since only those can be caught.
		Until(() => Fruit().Any(Catchable));
		string sprite = Fruit().First(Catchable).GetFruitSprite().spriteName;
		// The expected bonus comes from the settings entry whose name, prefixed with fruit_,
		// equals the fruit's sprite name; starting from zero, one catch makes the score equal that
		// bonus.
		int bonus = GameSettings.Get().GetFruitDatas().First(d => "fruit_" + d.name == sprite).bonusScore;
		Assert.Equal(1, Host.Catch());
		Assert.Equal(bonus, GameManager.Get().GetScore());
		Assert.Equal(1, GameManager.Get().GetNumOfCombo());
		Assert.Contains("sound se_get", trace.ToString());
		Assert.Contains("label BonusLabel: " + bonus, trace.ToString());
		// The first combo slot takes the caught fruit's sprite.
		Assert.Contains("sprite ComboFruit0: " + sprite, trace.ToString());
	}

	[Fact]
	public void MissedFruit_FallsOutCostingTimeAndTheCombo()
	{
		StartRound();
		Until(() => Fruit().Any(Catchable));
		// One catch first, so the combo is 1 and its loss can be seen.
		Host.Catch();
		GameManager game = GameManager.Get();
		float before = game.GetSecPresentTime();
		// A normal frame moves the present time by one frame's seconds, so a step of over 2.9 s
		// within one frame marks the missed fruit's penalty; before is updated on every check, so
		// only a single-frame jump counts.
		Until(() => { float now = game.GetSecPresentTime(); bool jumped = now - before > 2.9f; before = now; return jumped; });
		Assert.Equal(0, game.GetNumOfCombo());
		Assert.Contains("sound se_fallout", trace.ToString());
	}

	[Fact]
	public void LevelUp_ShowsTheBoardOnceNothingFallsThenDropsAClock()
	{
		StartRound();
		GameManager game = GameManager.Get();
		// 150 points take the level from 0 to 1, and the label shows the level plus one in two
		// digits, so 1 gives Level 02.
		game.AddScore(150);
		Assert.Equal(1, game.GetLevel());
		Assert.Equal("Level 02", Text("Level"));
		Until(() => trace.ToString().Contains("sprite Board: levelup"));
		// Once the levelup board has shown, the ready flag is cleared, and a clock fruit follows.
		Assert.False(game.IsReadyForLevelUp());
		Until(() => Falling("fruit_clock") != null);
	}

	[Fact]
	public void Fever_ThePawsButtonShakesTheTreeIntoSlowMotion()
	{
		StartRound();
		// Catches whatever can be caught on each frame until a paws fruit appears, then waits
		// until it can be caught; catching it raises the push button.
		Until(() => { Host.Catch(); return Falling("fruit_nikukyuu") != null; });
		Until(() => Catchable(Falling("fruit_nikukyuu")));
		Host.Catch();
		Until(() => Live("PushButton") != null);
		Assert.True(Host.Tap("PushButton"));
		Assert.Contains("sound se_shakewood", trace.ToString());
		// Right after the tap, every live leaf is swinging.
		Assert.All(EngineLoop.LiveObjects.Select(g => g.GetComponent<LeafPanelController>()).Where(l => l != null), l => Assert.True(l.IsSwing()));
		// Slow motion shows both in the game's flag and in a time scale below 1, and then a cross
		// fade comes in.
		Until(() => GameManager.Get().IsSlowMotion() && Time.timeScale < 1f);
		Until(() => CrossFade.IsFadeIn());
		Until(() => Fruit().Any(Catchable));
		// During fever, a fruit's button is set to fire on mouse over.
		Assert.Equal(UIButtonMessage.Trigger.OnMouseOver, Fruit().First(Catchable).GetFruitSprite().GetComponent<UIButtonMessage>().trigger);
		int score = GameManager.Get().GetScore();
		Host.Catch();
		Assert.True(GameManager.Get().GetScore() > score);
	}

	[Fact]
	public void Spider_HangsOnItsThreadSwingsAndRisesAway()
	{
		StartRound();
		LeafsPanelController.Get().SwingAnyLeaf(FruitType.Spider);
		Until(() => Falling("fruit_spider") != null);
		FruitPanelController spider = Falling("fruit_spider");
		Vector3 begin = spider.transform.localPosition;
		// deepest is the largest drop below the start; lowestAfterDeepest restarts from each new
		// deepest and keeps the smallest drop seen after it, so it measures how far the spider
		// rose back.
		float deepest = 0, lowestAfterDeepest = 0;
		bool swung = false;
		Until(() => {
			float depth = begin.y - spider.transform.localPosition.y;
			if (depth > deepest) deepest = lowestAfterDeepest = depth;
			lowestAfterDeepest = Math.Min(lowestAfterDeepest, depth);
			swung |= spider.GetFruitSprite().transform.eulerAngles.z != 0f;
			// Ends once the spider object is destroyed and compares equal to null.
			return spider == null;
		});
		// It hangs 240 to 280 units down and rises back by over half of that; any nonzero z angle
		// on its sprite counts as a swing.
		Assert.InRange(deepest, 240f, 280f);
		Assert.True(lowestAfterDeepest < deepest / 2);
		Assert.True(swung);
		// With no round, as on the title, a spider hangs and rises the same way.
		Host.Tap("PauseButton");
		Host.Tap("PauseExitButton");
		Assert.True(GameManager.Get() == null);
		LeafsPanelController.Get().SwingAnyLeaf(FruitType.Spider);
		Until(() => Falling("fruit_spider") != null);
		spider = Falling("fruit_spider");
		Until(() => spider == null);
	}

	[Fact]
	public void TimeOut_SavesTheScoresAndPlaysTheResults()
	{
		StartRound();
		Until(() => Fruit().Any(Catchable));
		Host.Catch();
		GameManager game = GameManager.Get();
		int score = game.GetScore();
		// Taking the whole finish time off the bonus time ends the round at once.
		game.AddSecBonusTime(-GameSettings.Get().GetSecFinishTime());
		Until(() => trace.ToString().Contains("sprite Board: finish"));
		Until(() => Visible("Buttons"));
		// The score is saved under score_00, and the labels pad it to seven digits, so 40 gives
		// 0000040; a first record shows both New and the best record marker.
		Assert.Contains("score_00 " + score, SavedData());
		Assert.Equal(score.ToString("D7"), Text("MyScoreLabel"));
		Assert.Equal("1. " + score.ToString("D7"), Text("Record1"));
		Assert.True(Visible("New"));
		Assert.True(Visible("BestRecord"));
		Assert.True(Visible("RestartButton"));
		Assert.Equal("bgm_record", Clip("BGM"));
		// Waits until some fruit reads Fixed in its private state, then checks that a restart
		// leaves none in that state.
		Until(() => Fruit().Any(f => Field<object>(f, "state").ToString() == "Fixed"));
		Assert.True(Host.Tap("RestartButton"));
		Until(() => Clip("BGM") == "bgm_ingame");
		Assert.False(Visible("Result"));
		Assert.DoesNotContain(Fruit(), f => Field<object>(f, "state").ToString() == "Fixed");
	}

	[Fact]
	public void PauseMenu_ResumesRestartsAndExits()
	{
		StartRound();
		Assert.True(Host.Tap("PauseButton"));
		// Pausing sets the time scale to 0, and resuming puts it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Visible("PauseMenu"));
		Assert.True(Host.Tap("ResumeButton"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Visible("PauseMenu"));
		GameManager.Get().AddScore(10);
		Host.Tap("PauseButton");
		Assert.True(Host.Tap("PauseRestartButton"));
		// The 10 points added before the restart must go back to 0, and the time scale returns to
		// 1.
		Until(() => GameManager.Get().GetScore() == 0);
		Until(() => Clip("BGM") == "bgm_ingame");
		Assert.Equal(1f, Time.timeScale);
		Host.Tap("PauseButton");
		Assert.True(Host.Tap("PauseExitButton"));
		Assert.True(GameManager.Get() == null);
		Until(() => Visible("TitleMenu"));
		Assert.Equal("bgm_title", Clip("BGM"));
	}

	[Fact]
	public void Tutorial_StopsTimeUntilATapAndNeverShowsAgain()
	{
		// All tutorial bits are set except Tutorial_Time, so only that tutorial shows in the
		// round.
		StartRound("flags " + (255 & ~(1 << (int)GameFlag.Tutorial_Time)));
		Until(() => Visible("Tutorial"));
		Assert.Equal("The round ends when time runs out! Tap to go on", Text("Tutorial"));
		Assert.Equal(0f, Time.timeScale);
		ScreenFade fade = RootPanelController.Get().GetScreenFade();
		// A press on the fade counts only once it has stopped fading, as RuleTests shows, so the
		// tap waits for that.
		Until(() => !fade.IsFadeActive());
		// The dimmed screen covers the pause button.
		Assert.False(Host.Tap("PauseButton"));
		Assert.True(Host.Tap("ScreenFade"));
		Assert.False(Visible("Tutorial"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(SaveDataManager.Get().IsOnFlag(GameFlag.Tutorial_Time));
		// The pause button is tapped as soon as it accepts a press.
		Until(() => Host.Tap("PauseButton"));
		Host.Tap("PauseRestartButton");
		// The music stops and restarts on a restart; one frame later the tutorial stays hidden,
		// because its flag was saved as on.
		Until(() => Clip("BGM") == null);
		Until(() => Clip("BGM") == "bgm_ingame");
		Host.Frame();
		Assert.False(Visible("Tutorial"));
	}

	[Fact]
	public void SaveData_IsLoadedBackByANewRun()
	{
		// flags 3 reads as Tutorial_GetFruit on and Tutorial_FallFruit off.
		Load("score_00 500\nscore_01 300\napple 4\nflags 3");
		Host.Frame();
		SaveDataManager save = SaveDataManager.Get();
		Assert.Equal(new[] { 500, 300 }, save.GetScoreList());
		Assert.Equal(4, save.GetNumOfGotFruits()[FruitType.Apple]);
		Assert.True(save.IsOnFlag(GameFlag.Tutorial_GetFruit));
		Assert.False(save.IsOnFlag(GameFlag.Tutorial_FallFruit));
		// The returned list and dictionary are changed in place and Save writes them, so the
		// getters hand out the manager's own collections.
		save.GetScoreList().Insert(0, 900);
		save.GetNumOfGotFruits()[FruitType.Banana] = 2;
		save.OnFlag(GameFlag.Tutorial_Spider);
		save.Save();
		// Reload reads the same file, so the new manager sees the inserted 900 first.
		Reload();
		save = SaveDataManager.Get();
		Assert.Equal(new[] { 900, 500, 300 }, save.GetScoreList());
		Assert.Equal(2, save.GetNumOfGotFruits()[FruitType.Banana]);
		Assert.True(save.IsOnFlag(GameFlag.Tutorial_Spider));
	}

	[Fact]
	public void Ranking_ShowsTheSavedScoresThenReturnsToTheTitle()
	{
		Load("score_00 900\nscore_01 500");
		Until(() => Visible("TitleMenu"));
		Assert.True(Host.Tap("RankingButton"));
		Until(() => Visible("Buttons"));
		// Entered from the title, the results show only the saved records: two scores fill two
		// rows, with no own score, New marker or restart button.
		Assert.Equal("1. 0000900", Text("Record1"));
		Assert.Equal("2. 0000500", Text("Record2"));
		Assert.False(Visible("Record3"));
		Assert.False(Visible("New"));
		Assert.False(Visible("MyScore"));
		Assert.False(Visible("RestartButton"));
		Assert.True(Host.Tap("ExitButton"));
		Until(() => Visible("TitleMenu"));
		Assert.False(Visible("Result"));
	}

	[Fact]
	public void Library_ShowsCaughtFruitWhiteWithTheirCounts()
	{
		// Only banana has a count; apple has none saved.
		Load("banana 3");
		Until(() => Visible("TitleMenu"));
		Assert.True(Host.Tap("LibraryButton"));
		Until(() => Visible("Library"));
		UISprite apple = Live("LibraryFruit0").GetComponent<UISprite>();
		UISprite banana = Live("LibraryFruit1").GetComponent<UISprite>();
		Assert.Equal("fruit_apple", apple.spriteName);
		// A fruit never caught is drawn black with count 0; a caught one is white with its count.
		Assert.Equal(Color.black, apple.color);
		Assert.Equal("0", Text("LibraryCount0"));
		Assert.Equal("fruit_banana", banana.spriteName);
		Assert.Equal(Color.white, banana.color);
		Assert.Equal("3", Text("LibraryCount1"));
		Assert.True(Host.Tap("BackButton"));
		Until(() => Visible("TitleMenu"));
		Assert.False(Visible("Library"));
	}

	[Fact]
	public void Texts_JapaneseOnAJapaneseSystemEnglishOtherwise()
	{
		// The UI culture picks the language: ja-JP gives Japanese texts and en-GB gives English,
		// with Load loading the scene anew each time.
		Load("", "ja-JP");
		Host.Frame();
		UIPanelController.Get().DispTutorial(GameFlag.Tutorial_GetFruit);
		Assert.Equal("スタート", Text("StartButtonLabel"));
		Assert.Equal("落ちてくるフルーツをタップしてキャッチ！", Text("Tutorial"));
		Load("", "en-GB");
		Host.Frame();
		UIPanelController.Get().DispTutorial(GameFlag.Tutorial_GetFruit);
		Assert.Equal("Start", Text("StartButtonLabel"));
		Assert.Equal("Tap the falling fruit to catch it!", Text("Tutorial"));
	}

	[Fact]
	public void CountDown_ShowsItsTextForItsSeconds()
	{
		Load();
		Host.Frame();
		UIPanelController.Get().DispCountDown("3", 1f);
		Assert.Equal("3", Text("CountDownLabel"));
		// The label is still there after 0.9 s and gone after 1.1 s, so a 1 s step ends between
		// the two.
		Host.Wait(0.9f);
		Assert.NotNull(Live("CountDownLabel"));
		Host.Wait(0.2f);
		Assert.Null(Live("CountDownLabel"));
		// A step shown before the last one's time is up keeps its own time.
		UIPanelController.Get().DispCountDown("2", 1f);
		Host.Wait(0.5f);
		UIPanelController.Get().DispCountDown("1", 1f);
		Host.Wait(0.9f);
		// Trace: 2 shows at 0 s and 1 at 0.5 s; at 1.4 s the 1 is still shown, because its second
		// runs to 1.5 s.
		Assert.Equal("1", Text("CountDownLabel"));
	}

	[Fact]
	public void DebugTestCase_LogsOnAKey()
	{
		Load();
		Host.Frame();
		// A key press logs example followed by a newline.
		Host.Key();
		Assert.Contains("example" + Environment.NewLine, trace.ToString());
	}
}
