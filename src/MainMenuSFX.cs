using UnityEngine;

/// <summary>
/// Plays the menu click sound.
/// </summary>
public class MainMenuSFX : UnitySingleton<MainMenuSFX>
{
	public AudioClip clickSound;
	
	private AudioSource _source;
	
	void Awake()
	{
		_source = gameObject.AddComponent<AudioSource>();
	}
	
	public void PlaySFX()
	{
		_source.PlayOneShot(clickSound);
	}
}
