/*
 * Checks single rules of the game that lie below the features: fall counters, level scoring, which
 * fruit is drawn next, how catching special fruit changes score and time, ranking at the results,
 * the save file's keys and achievement reports, and small UI and utility behaviours. Private
 * fields and methods are reached by reflection through Field, SetField and GetMethod, so tests can
 * set counters directly. Tests that need the game manager and its counters start a round first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using FruitType = GameSettings.FruitData.Type;

/// <summary>The rules and branches that the features rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void FallFruitCounter_ReadinessAndTheLeftoverRuleInReset()
	{
		// Readiness needs both counts past their spans: 4 s over a span of 3 is not enough while
		// the score count is under 20, and 21 then makes it ready; spans of 0 and 0 are ready at
		// once.
		var counter = new GameManager.FallFruitCounter();
		counter.Setup(0, 0);
		Assert.True(counter.IsReadyForAppear());
		counter.Setup(3, 20);
		counter.secCount = 4;
		Assert.False(counter.IsReadyForAppear());
		counter.scoreCount = 21;
		Assert.True(counter.IsReadyForAppear());
		// Passed counters are cleared and a shorter old span leaves its difference: (5 - 3) + 5.
		counter.Reset(5, 20);
		Assert.Equal(0f, counter.secCount);
		Assert.Equal(0, counter.scoreCount);
		Assert.Equal(7f, counter.secForAppear);
		// A counter that has not passed keeps its progress; an old span of 5 or more gives just 5.
		counter.secCount = 2;
		counter.Reset(5, 20);
		Assert.Equal(2f, counter.secCount);
		Assert.Equal(5f, counter.secForAppear);
	}

	[Fact]
	public void AddScore_CarriesOverAndCapsTheLevels()
	{
		StartRound();
		GameManager game = GameManager.Get();
		// Trace: 170 passes the first span of 150 and leaves 20 in the level; 280 more makes 300,
		// which passes the next span exactly and leaves 0.
		game.AddScore(170);
		Assert.Equal(1, game.GetLevel());
		Assert.Equal(20, Field<int>(game, "scoreInLevel"));
		game.AddScore(280);
		Assert.Equal(2, game.GetLevel());
		Assert.Equal(0, Field<int>(game, "scoreInLevel"));
		// Many more points stop the level at the last level data index, while the summed level and
		// the label both read 99.
		for (int i = 0; i < 120; i++) game.AddScore(800);
		Assert.Equal(GameSettings.Get().NumOfLevelDatas() - 1, game.GetLevel());
		Assert.Equal(99, game.GetLevelSum());
		Assert.Equal("Level 99", Text("Level"));
	}

	[Fact]
	public void DrawFallFruitType_APendingClockFirstThenTheLongestReadySpan()
	{
		StartRound();
		GameManager game = GameManager.Get();
		MethodInfo draw = typeof(GameManager).GetMethod("DrawFallFruitType", BindingFlags.Instance | BindingFlags.NonPublic);
		var counters = Field<Dictionary<FruitType, GameManager.FallFruitCounter>>(game, "fallFruitCounters");
		// Every counter gets a span of 1000; apple is ready with a span of 0, and banana and grape
		// are 1 s past theirs. Each call returns one ready fruit, grape then banana then apple, so
		// a drawn fruit is not returned again on the next call.
		foreach (GameManager.FallFruitCounter c in counters.Values) c.Setup(1000, 0);
		counters[FruitType.Apple].Setup(0, 0);
		counters[FruitType.Banana].secCount = 1001;
		counters[FruitType.Grape].secCount = 1001;
		Assert.Equal(FruitType.Grape, draw.Invoke(game, null));
		Assert.Equal(FruitType.Banana, draw.Invoke(game, null));
		Assert.Equal(FruitType.Apple, draw.Invoke(game, null));
		// A level up makes a clock pending; the next draw returns Clock and clears
		// isReadyForFallClock.
		game.AddScore(150);
		Assert.Equal(FruitType.Clock, draw.Invoke(game, null));
		Assert.False(Field<bool>(game, "isReadyForFallClock"));
	}

	[Fact]
	public void GotFruit_InSlowMotionCountsNothing()
	{
		StartRound();
		GameManager game = GameManager.Get();
		var counters = Field<Dictionary<FruitType, GameManager.FallFruitCounter>>(game, "fallFruitCounters");
		game.GotFruit(FruitType.Apple);
		// With isSlowMotion forced on, the second catch adds neither to the combo nor to the
		// apple's count.
		SetField(game, "isSlowMotion", true);
		game.GotFruit(FruitType.Apple);
		Assert.Equal(1, game.GetNumOfCombo());
		Assert.Equal(1, counters[FruitType.Apple].numOfGot);
	}

	[Fact]
	public void Catch_ASpiderCostsScoreWithARedFlashAndBreaksTheCombo_AClockGivesTime()
	{
		StartRound();
		GameManager game = GameManager.Get();
		// One apple first, so the combo is 1 before the spider.
		game.GotFruit(FruitType.Apple);
		LeafsPanelController.Get().SwingAnyLeaf(FruitType.Spider);
		Until(() => Catchable(Falling("fruit_spider")));
		int score = game.GetScore();
		Assert.True(Host.Tap("SpiderSprite"));
		Host.Frame();
		// A spider catch takes 50 points, resets the combo and tints the UI fade with red 1 and
		// green 0.
		Assert.Equal(score - 50, game.GetScore());
		Assert.Equal(0, game.GetNumOfCombo());
		Color flash = Live("UIFade").GetComponent<UITexture>().color;
		Assert.Equal((1f, 0f), (flash.r, flash.g));
		Assert.Contains("sound se_spider", trace.ToString());
		LeafsPanelController.Get().SwingAnyLeaf(FruitType.Clock);
		Until(() => Catchable(Falling("fruit_clock")));
		// Catching a clock cuts the present time by more than 2.9 s and shows 3 as its bonus.
		game.AddSecBonusTime(-10f);
		float time = game.GetSecPresentTime();
		Host.Catch();
		Assert.True(game.GetSecPresentTime() < time - 2.9f);
		Assert.Contains("label BonusLabel: 3", trace.ToString());
	}

	[Fact]
	public void Results_ATieRanksAtTheBetterPlaceAndAKeySkipsTheCount()
	{
		// Saved scores are 900 and 100; this round's 100 ties the second record.
		StartRound("flags 255\nscore_00 900\nscore_01 100");
		GameManager game = GameManager.Get();
		game.AddScore(100);
		game.AddSecBonusTime(-GameSettings.Get().GetSecFinishTime());
		// The results count the score up; mid-count at 0000020, a key jumps to the final 0000100.
		Until(() => Text("MyScoreLabel") == "0000020");
		Host.Key();
		Assert.Equal("0000100", Text("MyScoreLabel"));
		Until(() => Visible("Buttons"));
		// The tie ranks at place 2 and New sits at that row's height; as it is not first, there is
		// no best record marker.
		Assert.Equal("2. 0000100", Text("Record2"));
		Assert.Equal(Live("Record2").transform.localPosition.y, Live("New").transform.localPosition.y);
		Assert.False(Visible("BestRecord"));
		Assert.Equal("bgm_record", Clip("BGM"));
	}

	[Fact]
	public void Results_KeepCountsOnlyForRealFruitCaughtThisRound()
	{
		StartRound("flags 255\napple 4");
		GameManager game = GameManager.Get();
		var counters = Field<Dictionary<FruitType, GameManager.FallFruitCounter>>(game, "fallFruitCounters");
		// Saved apple 4 plus 3 this round gives apple 7; clock catches are not written, and
		// banana, never caught, gets no key.
		counters[FruitType.Apple].numOfGot = 3;
		counters[FruitType.Clock].numOfGot = 2;
		game.AddSecBonusTime(-GameSettings.Get().GetSecFinishTime());
		Until(() => trace.ToString().Contains("sound se_finish"));
		Until(() => SavedData().Contains("score_00"));
		Assert.Contains("apple 7", SavedData());
		Assert.DoesNotContain("clock", SavedData());
		Assert.DoesNotContain("banana", SavedData());
	}

	[Fact]
	public void SaveDataManager_MasksFlagsAndNamesItsKeys()
	{
		Load();
		Host.Frame();
		SaveDataManager save = SaveDataManager.Get();
		// Setting flag 33 makes Tutorial_GetFruit read on, and turning Tutorial_GetFruit off makes
		// 33 read off.
		save.OnFlag((GameFlag)33);
		Assert.True(save.IsOnFlag(GameFlag.Tutorial_GetFruit));
		save.OffFlag(GameFlag.Tutorial_GetFruit);
		Assert.True(save.IsOffFlag((GameFlag)33));
		// Score keys are score_ plus a two-digit index, so 3 gives score_03.
		Assert.Equal("score_03", save.GetKeyScore(3));
		save.OnFlag(GameFlag.Tutorial_Spider);
		save.SetScoreList(new List<int> { 70 });
		save.Save();
		// After these calls the file holds flags 128, and the one-entry list as score_00 70.
		Assert.Contains("flags 128", SavedData());
		Assert.Contains("score_00 70", SavedData());
	}

	[Fact]
	public void Achievements_OnlyOnASignedInIPhoneWithFlooredPercents()
	{
		// Save reports nothing on Linux, nor on an iPhone with no signed-in user; only the third
		// Save reports.
		Load("apple 1\nbanana 2\npine 1\nscore_00 60000");
		Host.Frame();
		SaveDataManager.Get().Save();
		Application.platform = RuntimePlatform.IPhonePlayer;
		SaveDataManager.Get().Save();
		Assert.Empty(Social.reports);
		Social.localUser.authenticated = true;
		SaveDataManager.Get().Save();
		var reports = Social.reports.ToDictionary(r => r.Key, r => r.Value);
		// A top score of 60000 completes the 50000 point achievement at 100 and reports no 100000
		// one; score001 takes the top score.
		Assert.Equal(100, reports["achievement.get50000points"]);
		Assert.False(reports.ContainsKey("achievement.get100000points"));
		Assert.Equal(60000, reports["score001"]);
		// The common and rare fruit values are whole numbers, while the all-fruits value is
		// compared only to three decimal places.
		Assert.Equal(33, reports["achievement.getcommonfruit"]);
		Assert.Equal(14, reports["achievement.getrareFruits"]);
		Assert.Equal(300f / 13f, reports["achievement.getallfruits"], 3);
	}

	[Fact]
	public void Title_ShowsTheGameCenterPanelOnlyOnAnIPhone()
	{
		Load();
		// The platform is changed after Load but before the menu appears, and that is enough for
		// the Game Center panel to show.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Until(() => Visible("TitleMenu"));
		Assert.True(Visible("GameCenter"));
	}

	[Fact]
	public void ScreenFade_IgnoresAPressWhileItFades()
	{
		Load();
		Host.Frame();
		ScreenFade fade = RootPanelController.Get().GetScreenFade();
		// During the 0.5 s fade a tap hits the fade but is not recorded as a press; after the fade
		// stops, the same tap is.
		fade.FadeOut(0.5f);
		Assert.True(Host.Tap("ScreenFade"));
		Assert.False(fade.IsPressNow());
		Until(() => !fade.IsFadeActive());
		Assert.True(Host.Tap("ScreenFade"));
		Assert.True(fade.IsPressNow());
	}

	[Fact]
	public void ATutorialsDimmedScreen_CoversAllButWhatItRaises()
	{
		StartRound();
		Until(() => Fruit().Any(Catchable));
		// While the combo tutorial shows, a catch finds nothing, because the dim covers the fruit;
		// moving a fruit to the highlight depth makes it catchable again.
		Assert.True(GameManager.Get().PlayTutorial(GameFlag.Tutorial_Combo));
		Host.Frame();
		Assert.Equal(0, Host.Catch());
		Transform fruit = Fruit().First(Catchable).transform;
		fruit.localPosition = new Vector3(fruit.localPosition.x, fruit.localPosition.y, RootPanelController.Get().GetTutorialHighlightDepth());
		Assert.Equal(1, Host.Catch());
	}

	[Fact]
	public void UIHideController_DoesNotStackItsOffset()
	{
		Load();
		Host.Frame();
		UIHideController hide = Live("PauseMenu").GetComponent<UIHideController>();
		// The panel starts hidden: Hide leaves it in place, and two Disp calls move it by offset
		// just once.
		Vector3 hidden = hide.transform.localPosition;
		hide.Hide();
		Assert.Equal(hidden, hide.transform.localPosition);
		hide.Disp();
		hide.Disp();
		Assert.Equal(hidden - hide.offset, hide.transform.localPosition);
	}

	[Fact]
	public void Utility_WrapsAnAngleOnceAndKeepsTheMinimumMagnitude()
	{
		// Angles are wrapped by one turn only: 270 gives -90 and -270 gives 90, but 720 gives 360.
		Assert.Equal(-90f, Utility.ClampAngleWithin180(270f));
		Assert.Equal(90f, Utility.ClampAngleWithin180(-270f));
		Assert.Equal(360f, Utility.ClampAngleWithin180(720f));
		// With seed 3, all 200 draws have magnitudes from 3, which is 0.3 of 10, up to 10, and
		// both signs occur.
		UnityEngine.Random.InitState(3);
		float[] values = Enumerable.Range(0, 200).Select(i => Utility.RandomRangePlusMinus(10f, 0.3f)).ToArray();
		Assert.All(values, v => Assert.InRange(Math.Abs(v), 3f, 10f));
		Assert.Contains(values, v => v < 0);
		Assert.Contains(values, v => v > 0);
	}
}
