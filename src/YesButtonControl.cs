using UnityEngine;
using System;

/// <summary>
/// On the reset screen's Yes button, which invokes PressYesButton.
/// </summary>
public class YesButtonControl : MonoBehaviour 
{
	public static event Action OnPressYesButton;
	
	void PressYesButton()
	{
		if(OnPressYesButton != null)
			OnPressYesButton();
	}
}
