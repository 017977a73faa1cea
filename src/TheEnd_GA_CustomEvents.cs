/*
 * Sends the GameComplete analytics event only the first time the ending is reached, saving
 * HasFinishBefore so later runs skip it.
 */
using UnityEngine;

public class TheEnd_GA_CustomEvents : MonoBehaviour 
{
	private bool _hasFinishBefore;
	
	void Awake()
	{
		_hasFinishBefore = PlayerPrefs.GetInt("HasFinishBefore", 0) != 0;
	}
	
	void Start()
	{
		if(!_hasFinishBefore)
		{
			GA.API.Design.NewEvent("GameComplete");
			
			PlayerPrefs.SetInt("HasFinishBefore", 1);
		}
	}
}
