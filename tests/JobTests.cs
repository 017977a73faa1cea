/*
 * Drives each job of the game from start to finish through the GameTest helpers. Each test seeds
 * PlayerPrefs or static device, sign-in and joystick state, then opens a scene and simulates taps,
 * trigger entries, key presses or elapsed time. It then checks Engine.log lines, prefs, the loaded
 * level name and scene objects. Static inputs are set before Open so that the scene's first frame
 * sees them.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>One test for each job the game does.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Loading_SignsIn_PicksQuality_OpensMainMenu()
	{
		iPhone.generation = iPhoneGeneration.iPhone4;
		Open("Loading");

		// TakeWhile cuts the log at the MainMenu scene line, so sign-in must be logged before the
		// menu loads, not just at some point.
		Assert.Contains("Game Center: signed in", Engine.log.TakeWhile(l => l != "scene MainMenu"));
		Assert.Contains("quality 1", Engine.log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenu_SumsBlueStones_AndPlaysAudioUnderAudioObject()
	{
		Open("MainMenu");

		// The menu writes this total when it opens; 1100 is the sum across the scenes that Scenes
		// registers.
		Assert.Equal(1100, PlayerPrefs.GetInt("MaxBlueStoneCount"));
		Assert.Contains("sound MenuMusic", Engine.log);
		Assert.Equal("AUDIO", GameObject.Find("MenuMusic(Clone)").transform.parent.name);
		Assert.Equal("AUDIO", GameObject.Find("MenuSFX(Clone)").transform.parent.name);
	}

	[Fact]
	public void MenuBack_EscapeStepsBackWithClick()
	{
		Open("MainMenu");
		int backs = 0;
		// The handler is added after Open and removed before the asserts. It counts only this
		// Escape press and leaves nothing on the static event for later tests.
		System.Action back = () => backs++;
		MainMenuGuiManager.OnBackToWorldSelection += back;
		MainMenuGuiManager.Instance.menuState = MainMenuGuiManager.MenuState.LevelSelection;

		Engine.Press("Escape");
		MainMenuGuiManager.OnBackToWorldSelection -= back;

		Assert.Equal(MainMenuGuiManager.MenuState.WorldSelection, MainMenuGuiManager.Instance.menuState);
		Assert.Equal(1, backs);
		Assert.Contains("sound Click", Engine.log);
	}

	/// <summary>
	/// Level 1's button leads to the Intro scene, while other level buttons load their own Level_N
	/// scene.
	/// </summary>
	[Theory]
	[InlineData("LevelButton_1", "Intro")]
	[InlineData("LevelButton_12", "Level_12")]
	public void LevelSelect_WipesOutAndLoadsLevelASecondLater(string button, string scene)
	{
		Open("MainMenu");
		Engine.Wait(1f);

		Tap(button);
		Assert.Contains("wipe Shrink from Main Camera to WipeCamera(Clone)", Engine.log);
		// The menu is still loaded 0.9 s after the tap, and the target scene is loaded by 1.1 s,
		// so the load lands about one second after the shrink wipe starts.
		Engine.Wait(0.9f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Wait(0.2f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void ResetGame_DeletesSaveAndReloadsMainMenu()
	{
		// The pref is seeded so the reset has a value to delete.
		PlayerPrefs.SetInt("HasSeenIntro", 1);
		Open("MainMenu");

		Tap("Yes");
		Assert.Equal(0, PlayerPrefs.GetInt("HasSeenIntro"));
		Engine.Wait(1.1f);

		// Two MainMenu scene lines are the first load plus the reload after the reset. The
		// blue-stone total is written again, showing the menu's start ran a second time.
		Assert.Equal(2, Count("scene MainMenu"));
		Assert.Equal(1100, PlayerPrefs.GetInt("MaxBlueStoneCount"));
	}

	[Fact]
	public void AchievementsButton_ShowsAchievements_OrSignsInFirst()
	{
		Open("MainMenu");

		Tap("Achievements");
		Assert.Equal(1, Count("Game Center: achievements shown"));

		// While signed out, the tap signs in instead of showing the list. The shown count stays at
		// 1 and the player ends up authenticated.
		GameCenterBinding.signedIn = false;
		Tap("Achievements");
		Assert.Equal(1, Count("Game Center: achievements shown"));
		Assert.True(GameCenterBinding.isPlayerAuthenticated());
	}

	[Fact]
	public void Intro_SkipLoadsLevel1_SendsSkipEvent_FadesMusic()
	{
		Open("Intro");
		Assert.Contains("sound IntroMusic", Engine.log);

		Tap("Skip");
		Engine.Wait(1f);

		Assert.Equal("Level_1", Application.loadedLevelName);
		// Exactly one analytics line is sent, and its value is 1 because Skip was used.
		Assert.Equal(new[] { "analytics SkipButtonPressed 1" }, Engine.log.Where(l => l.StartsWith("analytics")));
		Assert.Contains("sound IntroMusic faded out", Engine.log);
	}

	[Theory]
	[InlineData(10, "Music_World_1_BOSS")]
	[InlineData(25, "Music_World_3")]
	public void LevelAudio_PlaysWorldMusicUnderAudioObject(int levelId, string music)
	{
		Open("Level_" + levelId);

		Assert.Contains("sound " + music, Engine.log);
		Assert.Equal("AUDIO", GameObject.Find(music + "(Clone)").transform.parent.name);
		Assert.Equal("AUDIO", GameObject.Find("LevelSFX(Clone)").transform.parent.name);
	}

	[Fact]
	public void Achievements_BossLevelEnd_ReportsWorldAndThreeStars()
	{
		// The player is signed in and Level_10 is seeded with three stars before loading.
		// Finishing this boss level then reports both 001 and 005, and 005 is stored as reported.
		GameCenterBinding.signedIn = true;
		PlayerPrefs.SetInt("Level_10_Star", 3);
		Open("Level_10");

		Enter("EndTrigger");

		Assert.Contains("Game Center: report 001 100%", Engine.log);
		Assert.Contains("Game Center: report 005 100%", Engine.log);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_005_HasReported"));
	}

	[Fact]
	public void StarPanel_EarlierStarShownAtStart_NewStarAnimatedAfterPanel()
	{
		// Loading without a frame lets objective 3 be marked done before Start, so it counts as an
		// earlier star. Objective 1 succeeds only after Start, so it is the one new star.
		Engine.Load("Level_1");
		ObjectiveManager.Instance.objective_3_Success = true;
		Engine.Frame();
		var stars = new List<float>();
		System.Action<GameObject, float> animate = (star, pitch) => stars.Add(Time.time);
		Objectives_GUI_Instantiate.OnAnimateStartPanel += animate;
		ObjectiveManager.Instance.objective_1_Success = true;

		float end = Time.time;
		Enter("EndTrigger");
		Engine.Wait(2f);
		Objectives_GUI_Instantiate.OnAnimateStartPanel -= animate;

		// A single animation fires 1.5 s after the end trigger, and one new star gives a duration
		// of 0.5 s. The earlier star's root sits at -5.3 and the new one is centred at 0, with one
		// solid star clone for each earned objective.
		Assert.Equal(new[] { end + 1.5f }, stars);
		Assert.Equal(0.5f, GameManager.Instance.starAnimationsDuration);
		Assert.Equal(-5.3f, GameObject.Find("Objective_3_Root").transform.localPosition.x);
		Assert.Equal(0f, GameObject.Find("Objective_1_Root").transform.localPosition.x);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == "starSolid(Clone)"));
	}

	[Fact]
	public void TheEnd_AnimationEndLoadsMainMenu_MusicFades_GameCompleteOnce()
	{
		Open("TheEnd");
		Assert.Contains("sound TheEndMusic", Engine.log);
		Engine.Wait(1f);

		// EndOfGame is sent by hand in place of the animation event that would call it.
		GameObject.Find("EndAnimation").SendMessage("EndOfGame");
		Assert.Contains("wipe Shrink from Main Camera to WipeCamera(Clone)", Engine.log);
		Engine.Wait(1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("sound TheEndMusic faded out", Engine.log);

		// Opening TheEnd a second time sends no second GameComplete.
		Open("TheEnd");
		Assert.Equal(1, Count("analytics GameComplete"));
	}

	[Fact]
	public void GamepadMenu_StickHoversNext_Fire1TapsWithClickAfterDelay()
	{
		// Because a pad is connected before Open, the menu starts in gamepad mode.
		Engine.joysticks = new[] { "Pad" };
		Open("MainMenu");

		// One frame of full right stick moves the hover from LevelButton_1 to LevelButton_2.
		Engine.axes["Horizontal"] = 1f;
		Engine.Frame();
		Engine.axes["Horizontal"] = 0f;
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Get<UIButton>("LevelButton_2").controlState);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Get<UIButton>("LevelButton_1").controlState);

		// Fire1 plays the click and blocks input at once. The tap arrives only after 0.25 s, input
		// is unblocked, and Level_2 loads about a second later.
		Engine.Press("Fire1");
		Assert.Contains("sound ButtonClick", Engine.log);
		Assert.True(UIManager.instance.blockInput);
		Assert.DoesNotContain("LevelButton_2 TAP", Engine.log);
		Engine.Wait(0.25f);
		Assert.Contains("LevelButton_2 TAP", Engine.log);
		Assert.False(UIManager.instance.blockInput);
		Engine.Wait(1f);
		Assert.Equal("Level_2", Application.loadedLevelName);
	}

	[Fact]
	public void ScreenWipe_GrowsInAtStart_ShrinksOutOnLoad()
	{
		Open("Level_3");
		Assert.Contains("wipe Grow from WipeCamera(Clone) to Main Camera", Engine.log);
		Engine.Wait(1f);
		// The grow wipe's camera is gone within a second, so the WipeCamera found after LoadLevel
		// is a new one made for the shrink.
		Assert.False(GameObject.FindGameObjectWithTag("WipeCamera"));

		GameManager.Instance.LoadLevel("Level_4");
		Assert.Contains("wipe Shrink from Main Camera to WipeCamera(Clone)", Engine.log);
		Assert.True(GameObject.FindGameObjectWithTag("WipeCamera"));
	}
}
