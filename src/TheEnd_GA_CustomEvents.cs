using UnityEngine;

public class TheEnd_GA_CustomEvents : MonoBehaviour 
{
	private bool _hasFinishBefore;
	
	void Awake()
	{
		int _hasFinishBeforeInt = PlayerPrefs.GetInt("HasFinishBefore", 0);
		_hasFinishBefore = _hasFinishBeforeInt == 0 ? false : true;
	}
	
	/// <summary>
	/// "GameComplete" is sent only the first time this scene starts on this install.
	/// </summary>
	void Start()
	{
		if(!_hasFinishBefore)
		{
			GA.API.Design.NewEvent("GameComplete");
			
			PlayerPrefs.SetInt("HasFinishBefore", 1);
		}
	}
}
