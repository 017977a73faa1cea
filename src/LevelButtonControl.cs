using UnityEngine;
using System;

/// <summary>
/// On a level button. The button invokes LoadSelectedLevel, which raises OnLoadSelectedLevel with
/// levelId.
/// </summary>
public class LevelButtonControl : MonoBehaviour 
{
	public int levelId;
	
	public static event Action<int> OnLoadSelectedLevel;
	
	void LoadSelectedLevel()
	{
		if(OnLoadSelectedLevel != null)
			OnLoadSelectedLevel(levelId);
	}
}
