/*
 * Handles the intro scene's exit. A joystick Y press, the skip button or the end-of-story event
 * all lead to LoadFirstLevel, which raises OnLoadFirstLevel so listeners can fade and wipe, then
 * loads Level_1 one second later. Alongside this, a coroutine polls joysticks once per second and
 * reports through OnConnectedJoystick.
 */
using UnityEngine;
using System;
using System.Collections;

public class IntroManager : MonoBehaviour 
{	
	public static event Action OnLoadFirstLevel;
	public static event Action<bool> OnConnectedJoystick;
	
	private bool _joystickConnected = false;
	private bool _yButtonPressed = false;
	private float _searchPeriod = 1f;
	
	void Start()
	{
		StartCoroutine(CheckForControllers());
	}
	
	void OnEnable()
	{
		SkipButtonControl.OnPressSkipButton += LoadFirstLevel;
		IntroAnimationEvents.OnEndOfStory += LoadFirstLevel;
	}
	
	void OnDisable()
	{
		SkipButtonControl.OnPressSkipButton -= LoadFirstLevel;
		IntroAnimationEvents.OnEndOfStory -= LoadFirstLevel;
	}
	
	void Update()
	{
		// _yButtonPressed latches after the first press, so later Y presses never start another
		// load.
		if(JoyButtonDown("Y") && !_yButtonPressed)
		{
			_yButtonPressed = true;
			
			LoadFirstLevel();
		}
	}
	
	void LoadFirstLevel()
	{
		if(OnLoadFirstLevel != null)
			OnLoadFirstLevel();
		
		StartCoroutine("LoadLevel");
	}
	
	IEnumerator LoadLevel()
	{		
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Level_1");
	}
	
	/// <summary>
	/// Raises true once when joystick names first appear. Whenever the list is empty it sets the
	/// flag false and raises false again on every poll.
	/// </summary>
	IEnumerator CheckForControllers()
	{
		while(true)
		{
			string[] controllers = Input.GetJoystickNames();
			
			if(!_joystickConnected && controllers.Length > 0)
			{
				_joystickConnected = true;
			
				if(OnConnectedJoystick != null)
				OnConnectedJoystick(true);
			}
			else if((_joystickConnected && controllers.Length == 0) || (!_joystickConnected && controllers.Length == 0))
			{
				_joystickConnected = false;
			
				if(OnConnectedJoystick != null)
				OnConnectedJoystick(false);
			}
			
			yield return new WaitForSeconds(_searchPeriod);
		}
	}
	
	/// <summary>
	/// Maps "Y" to the input button "Joy Y", which has to be defined in the input settings.
	/// </summary>
	private bool JoyButtonDown(string buttonName)
	{
		string _buttonName = "Joy " + buttonName;
		
		return Input.GetButtonDown(_buttonName);
	}
}
