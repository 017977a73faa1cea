/*
 * Sends a one-time analytics event for a first-time viewer: value 1 when the skip button is
 * pressed, value 0 when the first level loads without a skip. Once the first level loads, the
 * HasSeenIntro preference suppresses both events on later runs.
 */
using UnityEngine;

public class Intro_GA_CustomEvents : MonoBehaviour {
	
	private bool _hasSkipped;
	private bool _hasSeenIntro;
	
	void Awake()
	{
		_hasSeenIntro = PlayerPrefs.GetInt("HasSeenIntro", 0) != 0;
	}
	
	void OnEnable()
	{
		SkipButtonControl.OnPressSkipButton += SkipButtonPressed;
		IntroManager.OnLoadFirstLevel += LoadFirstLevel;
	}
	
	void OnDisable()
	{
		SkipButtonControl.OnPressSkipButton -= SkipButtonPressed;
		IntroManager.OnLoadFirstLevel -= LoadFirstLevel;
	}
	
	void SkipButtonPressed()
	{
		if(!_hasSeenIntro)
		{
			_hasSkipped = true;
			GA.API.Design.NewEvent("SkipButtonPressed", 1);
		}
	}
	
	void LoadFirstLevel()
	{
		if(!_hasSeenIntro)
		{
			if(!_hasSkipped)
			{
				GA.API.Design.NewEvent("SkipButtonPressed", 0);
			}
			
			_hasSeenIntro = true;
			PlayerPrefs.SetInt("HasSeenIntro", 1);
		}
	}
}
