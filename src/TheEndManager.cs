/*
 * When the ending animation reports the end of the game, raises OnLoadMainMenu so the audio fade
 * and screen wipe can start, then loads MainMenu after one second.
 */
using UnityEngine;
using System;
using System.Collections;

public class TheEndManager : MonoBehaviour 
{
	public static event Action OnLoadMainMenu;
	
	void OnEnable()
	{
		TheEndAnimationEvents.OnEndOfGame += LoadMainMenu;
	}
	
	void OnDisable()
	{
		TheEndAnimationEvents.OnEndOfGame -= LoadMainMenu;
	}
	
	void LoadMainMenu()
	{
		if(OnLoadMainMenu != null)
			OnLoadMainMenu();
		
		StartCoroutine("LoadMenu");
	}
	
	IEnumerator LoadMenu()
	{		
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("MainMenu");
	}
}
