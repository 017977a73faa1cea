/*
 * Plays the intro clip once at reduced volume unless music is muted, and fades it out when
 * IntroManager announces the first level load. Playback starts from the first Update rather than
 * Awake, and _isPlaying limits it to a single Play call.
 */
using UnityEngine;
using System.Collections;

public class IntroAudioManager : MonoBehaviour 
{
	public AudioClip _introClip;
	
	private AudioSource _source;
	private bool _isPlaying;
	private bool _enableMusic;
	
	private float _volume = 0.4f;
	
	void Awake()
	{
		_enableMusic = PlayerPrefs.GetInt("MuteMusic", 0) == 0;
		
		_source = gameObject.AddComponent<AudioSource>();
		
		_source.clip = _introClip;
		//For intro intensity effect.
		_source.volume = _volume;
	}
	
	void OnEnable()
	{
		IntroManager.OnLoadFirstLevel += LoadFirstLevel;
	}
	
	void OnDisable()
	{
		IntroManager.OnLoadFirstLevel -= LoadFirstLevel;
	}
	
	void Update()
	{
		if(!_isPlaying && _enableMusic)
		{
			_isPlaying = true;
			_source.Play();
		}
	}
	
	private void LoadFirstLevel()
	{
		if(_enableMusic)
		StartCoroutine("FadeOutMuisc");
	}
	
	/// <summary>
	/// Lowers volume by one unit per second from _volume, so 0.4 reaches zero in about 0.4 seconds.
	/// It is started by name, so renaming this method breaks the StartCoroutine call.
	/// </summary>
	private IEnumerator FadeOutMuisc()
	{
		float _t = _volume;
		while(_t > 0)
		{
			_t -= Time.deltaTime;
			_source.volume = _t;
			yield return null;
		}
	}
}
