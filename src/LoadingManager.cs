/*
 * Loads MainMenu one frame after Start, so the loading scene renders first.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour 
{
	void Start()
	{
		StartCoroutine (LoadLevel());
	}
	
	IEnumerator LoadLevel()
	{		
		yield return null;
		Application.LoadLevel("MainMenu");
	}	
}
