using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Holds the level's id and name and the stats gameplay counts in it. The totals are loaded from the
/// saved game, and saved with this level's counts added when the level is left.
/// </summary>
public class GameManager : UnitySingleton<GameManager>
{
	public int levelId;
	public string levelName;
	
	public int stopCount;
	public int doubeJumpCount;
	public int rollCount;
	public float glideTime;
	
	public int stopCountTotal;
	public int doubleJumpCountTotal;
	public int rollCountTotal;
	public float glideTimeTotal;
	
	public float starAnimationsDuration;
	
	public static event Action OnLoadLevel;
	public static event Action<float, float> OnCallStarPanel;
	
	private float _waitForPanel = 1f;
	private float _waitForStar = 0.5f;
	
	void Awake()
	{
		stopCountTotal = PlayerPrefs.GetInt("StopCountTotal", 0);
		doubleJumpCountTotal = PlayerPrefs.GetInt("DoubleJumpCountTotal", 0);
		rollCountTotal = PlayerPrefs.GetInt("RollCountTotal", 0);
		glideTimeTotal = PlayerPrefs.GetFloat("GlideTimeTotal", 0f);
	}
	
	void OnEnable()
	{
		EndOfLevelTrigger.OnEndOfLevel += CallStarPanel;
	}
	
	void OnDisable()
	{
		EndOfLevelTrigger.OnEndOfLevel -= CallStarPanel;
	}
	
	void CallStarPanel()
	{
		if(OnCallStarPanel != null)
			OnCallStarPanel(_waitForPanel, _waitForStar);
	}
	
	/// <summary>
	/// Raises OnLoadLevel so the wipe starts and achievements save, stores the totals, then loads the
	/// level a second later.
	/// </summary>
	public void LoadLevel(string levelName)
	{
		if(OnLoadLevel != null)
			OnLoadLevel();
		
		PlayerPrefs.SetInt("StopCountTotal", stopCountTotal + stopCount);
		PlayerPrefs.SetInt("DoubleJumpCountTotal", doubleJumpCountTotal + doubeJumpCount);
		PlayerPrefs.SetInt("RollCountTotal", rollCountTotal + rollCount);
		PlayerPrefs.SetFloat("GlideTimeTotal", glideTimeTotal + glideTime);
		
		StartCoroutine(LoadLevelCoroutine(levelName));
	}
	
	IEnumerator LoadLevelCoroutine(string levelName)
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(levelName);
	}
}
