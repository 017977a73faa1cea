/*
 * Checks the rules beneath the jobs: numeric thresholds, timings and fallbacks in achievements,
 * menu navigation, gamepad input, star panels, quality choice and intro analytics. Each test
 * builds an exact edge from pref seeds, stick values, frame counts or seconds. It then reads the
 * outcome from PlayerPrefs, Engine.log or button states. The private helpers step input one frame
 * at a time and report the single hovered button, so each navigation step can be asserted on its
 * own.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using MenuState = MainMenuGuiManager.MenuState;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>Pushes the stick one frame, then lets it go.</summary>
	static void Move(string axis, float value)
	{
		// The zero frame ends the push, so two calls in a row are two separate pushes and not one
		// held stick, which would follow the repeat timing.
		Engine.axes[axis] = value;
		Engine.Frame();
		Engine.axes[axis] = 0f;
		Engine.Frame();
	}

	static string Hovered()
	{
		// SingleOrDefault returns null when no button is hovered and throws if more than one is.
		// Each navigation assert therefore also checks that at most one button shows OVER.
		return Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().Where(b => b.controlState == UIButton.CONTROL_STATE.OVER).Select(b => b.name).SingleOrDefault();
	}

	/// <summary>
	/// With a target of 400, a count of 399 gives 99.75, floored to 99. A count of 450 gives 112.5,
	/// clamped to 100. A Bool achievement reports 0 whatever its count.
	/// </summary>
	[Theory]
	[InlineData(Achievement.AchievementType.Percentage, 399, 99)]
	[InlineData(Achievement.AchievementType.Percentage, 450, 100)]
	[InlineData(Achievement.AchievementType.Bool, 450, 0)]
	public void AchievementPercentage_FloorsClampsAndIsZeroForBool(Achievement.AchievementType type, int count, int percentage)
	{
		// The count is read from the pref keyed by the id passed to the constructor, here 012.
		PlayerPrefs.SetInt("Achievement_012_Count", count);

		Assert.Equal(percentage, new Achievement("halt_X_Times", "012", type, 400).percentage);
	}

	[Fact]
	public void BlueStoneStreak_LateStoneResetsUncounted_TierNeedsMoreThanThreshold()
	{
		Open("Level_35");
		Enter("BlueStone_1");
		Enter("BlueStone_2");
		// The half-second pause makes stone 3 late. It resets the streak and is not counted
		// itself, so stones 4 to 33 make 30, which is not enough.
		Engine.Wait(0.5f);
		for (int i = 3; i <= 33; i++)
			Enter("BlueStone_" + i);
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement_016_HasComplete"));

		// Stone 34 brings the streak to 31, which completes the tier, and the collected stone is
		// removed from the scene.
		Enter("BlueStone_34");
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_016_HasComplete"));
		Assert.Equal(31, PlayerPrefs.GetInt("Achievement_016_Count"));
		Assert.False(GameObject.Find("BlueStone_34"));
	}

	[Fact]
	public void StatsPoll_ReportsOnlyAtThresholdOfRunningTotal_PauseAndLeavingSave()
	{
		// The running total is the saved 390 plus the in-level 9, which is 399. The poll after 1.2
		// s writes nothing below the 400 threshold, but pausing saves 399.
		PlayerPrefs.SetInt("StopCountTotal", 390);
		Open("Level_2");
		GameManager.Instance.stopCount = 9;
		Engine.Wait(1.2f);
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement_012_Count"));

		Engine.Pause(true);
		Assert.Equal(399, PlayerPrefs.GetInt("Achievement_012_Count"));
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement_012_HasComplete"));

		// Raising the level count to 10 makes the total 400, so the next poll completes the
		// achievement. Leaving the level saves 400 as the new total.
		GameManager.Instance.stopCount = 10;
		Engine.Wait(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_012_HasComplete"));

		GameManager.Instance.LoadLevel("Level_3");
		Assert.Equal(400, PlayerPrefs.GetInt("StopCountTotal"));
	}

	[Fact]
	public void WorldCompletion_UnreportedWhileSignedOut_ResentAtNextStart()
	{
		Open("Level_20");
		// Signing out after Start means finishing the level marks 002 complete but sends no
		// report. The next level's start resends it once and stores it as reported.
		GameCenterBinding.signedIn = false;
		Enter("EndTrigger");
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_002_HasComplete"));
		Assert.Equal(0, Count("Game Center: report 002 100%"));

		Open("Level_21");
		Assert.Equal(1, Count("Game Center: report 002 100%"));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_002_HasReported"));
	}

	[Fact]
	public void PercentageCompletion_AfterReportedProgress_ResentAtNextStartWhenSignedOut()
	{
		PlayerPrefs.SetInt("StopCountTotal", 200);
		Open("Level_2");
		// The pause reports 200 of 400 as 50% while signed in. Completing the achievement after
		// signing out sends no report, and Level_3's start resends 100% once.
		Engine.Pause(true);
		Assert.Contains("Game Center: report 012 50%", Engine.log);
		GameCenterBinding.signedIn = false;
		GameManager.Instance.stopCount = 200;
		Engine.Wait(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_012_HasComplete"));

		Open("Level_3");
		Assert.Equal(1, Count("Game Center: report 012 100%"));
	}

	[Fact]
	public void Credits_ReadOnlyWhenScrolledToTheEndOnCreditsScreen()
	{
		Open("MainMenu");
		// Eleven seconds on the default menu count for nothing. After Credits is set, 9.9 s does
		// not mark the credits read but 10.1 s does.
		Engine.Wait(11f);
		MainMenuGuiManager.Instance.menuState = MenuState.Credits;
		Engine.Wait(9.9f);
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement_019_HasComplete"));

		Engine.Wait(0.2f);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_019_HasComplete"));
	}

	/// <summary>
	/// Each row maps a state to the one Escape leads to. LevelLoading stays put and plays no click.
	/// </summary>
	[Theory]
	[InlineData(MenuState.Credits, MenuState.Options, 1)]
	[InlineData(MenuState.Options, MenuState.Default, 1)]
	[InlineData(MenuState.AudioGallery, MenuState.GallerySelection, 1)]
	[InlineData(MenuState.LevelLoading, MenuState.LevelLoading, 0)]
	public void Escape_BackMap_ClicksOnEachStep_AlwaysUnblocksInput(MenuState from, MenuState to, int clicks)
	{
		Open("MainMenu");
		MainMenuGuiManager.Instance.menuState = from;
		// Input is blocked first, so every row also checks that Escape clears it, including the
		// row that does not move.
		UIManager.instance.blockInput = true;

		Engine.Press("Escape");

		Assert.Equal(to, MainMenuGuiManager.Instance.menuState);
		Assert.Equal(clicks, Count("sound Click"));
		Assert.False(UIManager.instance.blockInput);
	}

	[Fact]
	public void Stick_DeadzoneIgnoresSmallValues_RepeatGapShrinksWhileHeld()
	{
		Engine.joysticks = new[] { "Pad" };
		Open("MainMenu");
		// Holding 0.64 for a full second moves nothing, while 0.65 moves at once, so the deadzone
		// edge lies between them.
		Engine.axes["Horizontal"] = 0.64f;
		Engine.Wait(1f);
		Assert.Null(Hovered());

		Engine.axes["Horizontal"] = 0.65f;
		Engine.Frame();
		Assert.Equal("LevelButton_2", Hovered());
		// With the stick held, the second step comes on the 17th frame after the first and the
		// third on the 15th frame after that, so the gap shrinks.
		Frames(16);
		Assert.Equal("LevelButton_2", Hovered());
		Engine.Frame();
		Assert.Equal("LevelButton_3", Hovered());
		Frames(14);
		Assert.Equal("LevelButton_3", Hovered());
		Engine.Frame();
		Assert.Equal("LevelButton_4", Hovered());
	}

	[Fact]
	public void Gamepad_StickTakesMenuOpenedWithNoPad()
	{
		// No pad is connected at load, yet a stick push alone turns gamepad mode on and moves from
		// LevelButton_1 to LevelButton_2.
		Open("MainMenu");
		Move("Horizontal", 1f);
		Assert.True(UIGamepadManager.instance.GetIfUsingGamepad());
		Assert.Equal("LevelButton_2", Hovered());
	}

	[Fact]
	public void Gamepad_ListRemembersLastButton_MouseOrTouchTurnsGamepadOff()
	{
		Engine.joysticks = new[] { "Pad" };
		Open("MainMenu");
		Move("Horizontal", 1f);
		Move("Horizontal", 1f);
		Move("Vertical", 1f);
		Assert.Equal("Achievements", Hovered());
		// Two rights reach LevelButton_3 and up reaches Achievements. Down returns to
		// LevelButton_3 rather than the first button, so the row remembers its last button.
		Move("Vertical", -1f);
		Assert.Equal("LevelButton_3", Hovered());

		// A mouse click and a touch each turn gamepad mode off, and the stick push between them
		// turns it back on.
		Engine.Click();
		Assert.False(UIGamepadManager.instance.GetIfUsingGamepad());
		Move("Horizontal", 1f);
		Assert.True(UIGamepadManager.instance.GetIfUsingGamepad());
		Engine.touchCount = 1;
		Engine.Frame();
		Assert.False(UIGamepadManager.instance.GetIfUsingGamepad());
	}

	[Fact]
	public void Gamepad_RepeatButtonPressedThenReleasedToOver_HotkeyTaps()
	{
		Engine.joysticks = new[] { "Pad" };
		Open("MainMenu");
		// On a repeat button, Fire1 gives a press then a release instead of a tap. The button
		// still runs its action and stays hovered.
		Get<UIButton>("Achievements").repeat = true;
		Move("Vertical", 1f);
		Assert.Equal("Achievements", Hovered());

		Engine.Press("Fire1");
		Assert.Equal(new[] { "Achievements PRESS", "Achievements RELEASE" }, Engine.log.Where(l => l.StartsWith("Achievements P") || l.StartsWith("Achievements R")));
		Assert.Contains("Game Center: achievements shown", Engine.log);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Get<UIButton>("Achievements").controlState);

		// Hotkeys fire their button from a separate key. Joy X releases Achievements a second
		// time, and Joy Y taps Yes after the same 0.25 s delay, which deletes the prefs.
		UIGamepadManager.instance.RegisterHotkey("Joy X", Get<UIButton>("Achievements"));
		Engine.Press("Joy X");
		Assert.Equal(2, Count("Achievements RELEASE"));

		UIGamepadManager.instance.RegisterHotkey("Joy Y", Get<UIButton>("Yes"));
		Engine.Press("Joy Y");
		Engine.Wait(0.25f);
		Assert.Contains("Yes TAP", Engine.log);
		Assert.Contains("prefs deleted", Engine.log);
	}

	[Fact]
	public void StarPanel_NewStarsOneAfterAnotherWithRisingPitch_HeaviestRootLeft()
	{
		Open("Level_1");
		ObjectiveManager.Instance.objective_2_Success = true;
		ObjectiveManager.Instance.objective_3_Success = true;
		var times = new List<float>();
		var pitches = new List<float>();
		System.Action<GameObject, float> animate = (star, pitch) => { times.Add(Time.time); pitches.Add(pitch); };
		Objectives_GUI_Instantiate.OnAnimateStartPanel += animate;

		float end = Time.time;
		Enter("EndTrigger");
		Engine.Wait(2.5f);
		Objectives_GUI_Instantiate.OnAnimateStartPanel -= animate;

		// Both stars succeed after Start, so both animate, 1.5 s and 2 s after the end trigger.
		// Their pitch rises from 1 to 1.25 and the total duration is 1 s, or 0.5 s per star.
		Assert.Equal(new[] { end + 1.5f, end + 2f }, times);
		Assert.Equal(new[] { 1f, 1.25f }, pitches);
		Assert.Equal(1f, GameManager.Instance.starAnimationsDuration);
		Assert.Equal(-5.3f, GameObject.Find("Objective_2_Root").transform.localPosition.x);
		Assert.Equal(0f, GameObject.Find("Objective_3_Root").transform.localPosition.x);
		Assert.Equal(5.3f, GameObject.Find("Objective_1_Root").transform.localPosition.x);
	}

	/// <summary>
	/// Unknown devices fall back to width, so 799 gives 2 and 1200 gives 0. A 3GS at 1200 still
	/// gives 2, and an iPadUnknown at 800 gives 1.
	/// </summary>
	[Theory]
	[InlineData(iPhoneGeneration.Unknown, 799, 2)]
	[InlineData(iPhoneGeneration.iPadUnknown, 800, 1)]
	[InlineData(iPhoneGeneration.Unknown, 1200, 0)]
	[InlineData(iPhoneGeneration.iPhone3GS, 1200, 2)]
	public void Quality_KnownDeviceFirst_ElseScreenWidth(iPhoneGeneration device, int width, int quality)
	{
		iPhone.generation = device;
		Screen.width = width;

		// No frame is run, so the single quality line must appear during the load itself.
		Engine.Load("Loading");

		Assert.Equal(new[] { "quality " + quality }, Engine.log.Where(l => l.StartsWith("quality")));
	}

	[Fact]
	public void IntroAnalytics_NoSkipSendsZero_OnlyOncePerInstall()
	{
		Open("Intro");
		// The story ending without a skip sends SkipButtonPressed 0. Tapping Skip in a later intro
		// sends nothing more.
		GameObject.Find("Story").SendMessage("EndOfStory");
		Engine.Wait(1f);
		Assert.Equal("Level_1", Application.loadedLevelName);

		Open("Intro");
		Tap("Skip");

		Assert.Equal(new[] { "analytics SkipButtonPressed 0" }, Engine.log.Where(l => l.StartsWith("analytics")));
	}

	[Fact]
	public void Intro_JoyYLoadsOnce_ControllerEventOnEachPoll_MutedMusicSilent()
	{
		PlayerPrefs.SetInt("MuteMusic", 1);
		var connected = new List<bool>();
		System.Action<bool> record = connected.Add;
		IntroManager.OnConnectedJoystick += record;
		// Polls without a pad report false twice, then the poll after the pad connects reports
		// true.
		Engine.Load("Intro");
		Engine.Wait(1.5f);
		Engine.joysticks = new[] { "Pad" };
		Engine.Wait(1f);
		IntroManager.OnConnectedJoystick -= record;
		Assert.Equal(new[] { false, false, true }, connected);

		// The second Joy Y press starts no second wipe, and with MuteMusic set no IntroMusic line
		// appears at all.
		Engine.Press("Joy Y");
		Engine.Press("Joy Y");
		Assert.Equal(1, Count("wipe Shrink from Main Camera to WipeCamera(Clone)"));
		Engine.Wait(1f);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("sound IntroMusic"));
	}
}
