using UnityEngine;
using System;

/// <summary>
/// The animation event at the end of the intro story calls EndOfStory.
/// </summary>
public class IntroAnimationEvents : MonoBehaviour 
{
	public static event Action OnEndOfStory;
	
	void EndOfStory()
	{
		if(OnEndOfStory != null)
			OnEndOfStory();
	}
}
