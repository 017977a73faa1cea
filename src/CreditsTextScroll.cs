using UnityEngine;
using System;

/// <summary>
/// Scrolls the credits text up while the credits screen shows. Raises OnReadCredits once, when the
/// text reaches endHeight.
/// </summary>
public class CreditsTextScroll : MonoBehaviour 
{
	public float scrollSpeed = 1f;
	public float endHeight = 10f;
	
	public static event Action OnReadCredits;
	
	private bool _hasRead;
	
	void Update()
	{
		if(MainMenuGuiManager.Instance.menuState != MainMenuGuiManager.MenuState.Credits)
			return;
		
		transform.localPosition += Vector3.up * scrollSpeed * Time.deltaTime;
		
		if(!_hasRead && transform.localPosition.y >= endHeight)
		{
			_hasRead = true;
			
			if(OnReadCredits != null)
				OnReadCredits();
		}
	}
}
