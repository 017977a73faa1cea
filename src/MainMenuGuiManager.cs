/*
 * Holds the main menu's current screen and treats Escape as a back step. Each sub-screen maps to
 * its parent screen: the state is updated, then the matching Back method raises its event for
 * screen listeners and plays a menu sound.
 */
using UnityEngine;
using System;

public class MainMenuGuiManager : UnitySingleton<MainMenuGuiManager>
{	
	public MenuState menuState;
	
	public enum MenuState
	{
		Default = 0,
		WorldSelection = 1,
		LevelSelection = 2,
		Options = 3,
		ResetGame = 4,
		GallerySelection = 5,
		ImageGallery = 6,
		AudioGallery = 7,
		LevelLoading = 8,
		Credits = 9
	}
	
	public static event Action OnBackToDefault;
	public static event Action OnBackToWorldSelection;
	public static event Action OnBackToOptions;
	public static event Action OnBackToGallerySelection;
	
	void Awake()
	{
		menuState = MenuState.Default;
	}
	
	void Update()
	{
		// LevelSelection goes back to WorldSelection; ResetGame and Credits go to Options;
		// WorldSelection, Options and GallerySelection go to Default; ImageGallery and
		// AudioGallery go to GallerySelection. Default and LevelLoading change nothing.
		if (Input.GetButtonDown("Escape"))
		{
			if(Instance.menuState == MenuState.LevelSelection)
			{
				menuState = MenuState.WorldSelection;
				BackToWorldSelection();
			}
			else if(Instance.menuState == MenuState.ResetGame || Instance.menuState == MenuState.Credits)
			{
				menuState = MenuState.Options;
				BackToOptions();
			}
			else if(Instance.menuState == MenuState.WorldSelection || 
			        Instance.menuState == MenuState.Options ||
			        Instance.menuState == MenuState.GallerySelection)
			{
				menuState = MenuState.Default;
				BackToDefault();
			}
			else if(Instance.menuState == MenuState.ImageGallery ||
			        Instance.menuState == MenuState.AudioGallery)
			{
				menuState = MenuState.GallerySelection;
				BackToGallerySelection();
			}
			
			// Runs on every Escape press, whichever branch was taken.
			UIManager.instance.blockInput = false;
		}
	}
	
	/// <summary>
	/// Each Back method raises its event only when a handler is subscribed, then plays the menu SFX
	/// regardless. None of them change menuState, so callers set it first, as Update does.
	/// </summary>
	public void BackToWorldSelection()
    {
		if(OnBackToWorldSelection != null)
		OnBackToWorldSelection();
		
		MainMenuSFX.Instance.PlaySFX();
	}
	
	public void BackToDefault()
    {
		if(OnBackToDefault != null)
		OnBackToDefault();
		
		MainMenuSFX.Instance.PlaySFX();
	}
	
	public void BackToOptions()
    {
		if(OnBackToOptions != null)
		OnBackToOptions();
		
		MainMenuSFX.Instance.PlaySFX();
	}
	
	public void BackToGallerySelection()
    {
		if(OnBackToGallerySelection != null)
		OnBackToGallerySelection();
		
		MainMenuSFX.Instance.PlaySFX();
	}
}
