/*
 * Spawns the menu sound-effect and music prefabs on awake and parents both under a scene object
 * named AUDIO, creating that object when none exists.
 */
using UnityEngine;

public class MainMenuAudioCreator : MonoBehaviour 
{
	public GameObject menuSFX;
	public GameObject menuMusic;
	
	void Awake()
	{
		GameObject _sfxObject = Instantiate(menuSFX) as GameObject;
		GameObject _musicObj = Instantiate(menuMusic) as GameObject;
		
		GameObject _rootObj = GameObject.Find("AUDIO");
		
		if(_rootObj == null)
		{
			_rootObj = new GameObject ("AUDIO");
		}
		_sfxObject.transform.parent = _rootObj.transform;
		_musicObj.transform.parent = _rootObj.transform;
	}
}
