/*
 * Handles loading from the main menu. On awake it totals the blue stones of levels 1 to 40 from
 * the objective XML data and saves that total. At run time it answers level buttons, the reset
 * confirmation and the achievements button. Each load raises OnLoadLevel first so listeners such
 * as the screen wipe can start, then switches scene after one second.
 */
using UnityEngine;
using System;
using System.Collections;
using Prime31;

public class MainMenuManager : UnitySingleton<MainMenuManager> 
{
	public int maxBlueStoneCount;
	//For 40 scene, time sphere is 40. BlueStone is another 40. And medallion is 120. 120 for %100.
	public int maxMedallionCount = 120;
		
	public static event Action OnLoadLevel;
	
	void Awake()
	{
		int _blueStoneCount = 0;
		string _levelName = "Level_";
		
		for(int i = 1; i <= 40; i++)
		{	
			_blueStoneCount += LoadObjectiveXMLData.LoadFromXml(_levelName + i.ToString(), "blueStone");
		}
		
		maxBlueStoneCount = _blueStoneCount;
		PlayerPrefs.SetInt("MaxBlueStoneCount", maxBlueStoneCount);
	}
	
	void OnEnable()
	{
		LevelButtonControl.OnLoadSelectedLevel += LoadSelectedLevel;
		YesButtonControl.OnPressYesButton += RestartLevel;
		
		AchievementButonControl.OnPressAchievementButton += CallGameCenterPanel;
	}
	
	void OnDisable()
	{
		LevelButtonControl.OnLoadSelectedLevel -= LoadSelectedLevel;
		YesButtonControl.OnPressYesButton -= RestartLevel;
		
		AchievementButonControl.OnPressAchievementButton -= CallGameCenterPanel;
	}
	
	/// <summary>
	/// levelId 1 maps to the Intro scene rather than Level_1, so choosing the first level replays
	/// the intro; 5 gives Level_5. Values below 1 also go to Intro.
	/// </summary>
	void LoadSelectedLevel(int levelId)
	{
		if(OnLoadLevel != null)
			OnLoadLevel();
		
		string _levelName;
		
		if (levelId > 1)
			_levelName = "Level_" + levelId.ToString();
		else
			_levelName = "Intro";
		
		StartCoroutine(LoadLevelCoroutine(_levelName));
		
		//Tutorial 3. shows only first time.
		PlayerPrefs.SetInt("TutorialViewCount", 2);
	}
	
	IEnumerator LoadLevelCoroutine(string levelName)
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(levelName);
	}
	
	/// <summary>
	/// Wipes every saved preference, including the mute, intro and completion flags, then reloads
	/// MainMenu, whose Awake saves MaxBlueStoneCount again.
	/// </summary>
	void RestartLevel()
	{
		PlayerPrefs.DeleteAll();
		
		if(OnLoadLevel != null)
			OnLoadLevel();
		
		StartCoroutine(LoadLevelCoroutine("MainMenu"));
	}
	
	public void OpenUrl(string url)
	{
		Application.OpenURL(url);
	}
	
	/// <summary>
	/// Shows achievements when signed in; otherwise it only starts sign-in, and the player has to
	/// press again afterwards.
	/// </summary>
	void CallGameCenterPanel()
	{
		if(GameCenterBinding.isPlayerAuthenticated())
		GameCenterBinding.showAchievements();
		else
		GameCenterBinding.authenticateLocalPlayer();
	}
}
