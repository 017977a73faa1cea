/*
 * Plays the ending clip once at full volume unless music is muted, starting on the first Update.
 * It fades the clip out when TheEndManager announces the return to the main menu.
 */
using UnityEngine;
using System.Collections;

public class TheEndAudioManager : MonoBehaviour 
{
	public AudioClip _introClip;
	
	private AudioSource _source;
	private bool _isPlaying;
	private bool _enableMusic;
	
	void Awake()
	{
		_enableMusic = PlayerPrefs.GetInt("MuteMusic", 0) == 0;
		
		_source = gameObject.AddComponent<AudioSource>();
		
		_source.clip = _introClip;
	}
	
	void OnEnable()
	{
		TheEndManager.OnLoadMainMenu += LoadMainMenu;
	}
	
	void OnDisable()
	{
		TheEndManager.OnLoadMainMenu -= LoadMainMenu;
	}
	
	void Update()
	{
		if(!_isPlaying && _enableMusic)
		{
			_isPlaying = true;
			_source.Play();
		}
	}
	
	private void LoadMainMenu()
	{
		if(_enableMusic)
		StartCoroutine("FadeOutMuisc");
	}
	
	/// <summary>
	/// Drops volume from 1 by one unit per second, so the fade takes about a second, matching the
	/// one-second delay before MainMenu loads. It is started by name, so the method name must stay
	/// as is.
	/// </summary>
	private IEnumerator FadeOutMuisc()
	{
		float _t = 1f;
		while(_t > 0)
		{
			_t -= Time.deltaTime;
			_source.volume = _t;
			yield return null;
		}
	}
}
