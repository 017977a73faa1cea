using UnityEngine;
using System;

/// <summary>
/// On the Achievements button, which invokes PressAchievementButton.
/// </summary>
public class AchievementButonControl : MonoBehaviour 
{
	public static event Action OnPressAchievementButton;
	
	void PressAchievementButton()
	{
		if(OnPressAchievementButton != null)
			OnPressAchievementButton();
	}
}
