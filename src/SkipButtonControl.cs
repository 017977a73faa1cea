using UnityEngine;
using System;

/// <summary>
/// On the intro's Skip button, which invokes PressSkipButton.
/// </summary>
public class SkipButtonControl : MonoBehaviour 
{
	public static event Action OnPressSkipButton;
	
	void PressSkipButton()
	{
		if(OnPressSkipButton != null)
			OnPressSkipButton();
	}
}
