using UnityEngine;

/// <summary>
/// Reads the saved game.
/// </summary>
public static class GetSaveData
{
	public static int maxBlueStoneCount
	{
		get { return PlayerPrefs.GetInt("MaxBlueStoneCount", 0); }
	}
	
	//Medallions over all 40 levels, as in MainMenuManager.
	public static int maxMedallionCount
	{
		get { return 120; }
	}
	
	public static int totalBlueStone
	{
		get { return PlayerPrefs.GetInt("TotalBlueStone", 0); }
	}
	
	public static int totalMedallion
	{
		get { return PlayerPrefs.GetInt("TotalMedallion", 0); }
	}
	
	public static int TotalPerfectFinish
	{
		get { return PlayerPrefs.GetInt("TotalPerfectFinish", 0); }
	}
	
	/// <summary>
	/// Stars earned in the level, 0 to 3.
	/// </summary>
	public static int LevelStar(string levelName)
	{
		return PlayerPrefs.GetInt(levelName + "_Star", 0);
	}
}
