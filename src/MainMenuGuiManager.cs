using UnityEngine;
using System;

/// <summary>
/// Holds the current menu screen and turns Escape into one step back.
/// </summary>
public class MainMenuGuiManager : UnitySingleton<MainMenuGuiManager>
{	
	public MainMenuGuiManager.MenuState menuState;
	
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
		menuState = MainMenuGuiManager.MenuState.Default;
	}
	
	/// <summary>
	/// Back map: LevelSelection goes to WorldSelection, and ResetGame or Credits go to Options.
	/// WorldSelection, Options and GallerySelection go to Default, and both galleries go to
	/// GallerySelection. Default and LevelLoading stay as they are.
	/// </summary>
	void Update()
	{
		if (Input.GetButtonDown("Escape"))
		{
			if(UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.LevelSelection)
			{
				// State is set before the event is raised, so listeners already see the new
				// screen.
				menuState = MainMenuGuiManager.MenuState.WorldSelection;
				BackToWorldSelection();
			}
			else if(UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.ResetGame || UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.Credits)
			{
				menuState = MainMenuGuiManager.MenuState.Options;
				BackToOptions();
			}
			else if(UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.WorldSelection || 
			        UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.Options ||
			        UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.GallerySelection)
			{
				menuState = MainMenuGuiManager.MenuState.Default;
				BackToDefault();
			}
			else if(UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.ImageGallery ||
			        UnitySingleton<MainMenuGuiManager>.Instance.menuState == MainMenuGuiManager.MenuState.AudioGallery)
			{
				menuState = MainMenuGuiManager.MenuState.GallerySelection;
				BackToGallerySelection();
			}
			
			// Input is unblocked on every Escape press, even in states with no back step.
			UIManager.instance.blockInput = false;
		}
	}
	
	/// <summary>
	/// These back methods do not change menuState themselves, so callers outside Update must set
	/// it.
	/// </summary>
	public void BackToWorldSelection()
    {
		if(OnBackToWorldSelection != null)
		OnBackToWorldSelection();
		
		UnitySingleton<MainMenuSFX>.Instance.PlaySFX();
	}
	
	public void BackToDefault()
    {
		if(OnBackToDefault != null)
		OnBackToDefault();
		
		UnitySingleton<MainMenuSFX>.Instance.PlaySFX();
	}
	
	public void BackToOptions()
    {
		if(OnBackToOptions != null)
		OnBackToOptions();
		
		UnitySingleton<MainMenuSFX>.Instance.PlaySFX();
	}
	
	public void BackToGallerySelection()
    {
		if(OnBackToGallerySelection != null)
		OnBackToGallerySelection();
		
		UnitySingleton<MainMenuSFX>.Instance.PlaySFX();
	}
}
