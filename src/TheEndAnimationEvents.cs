using UnityEngine;
using System;

/// <summary>
/// The animation event at the end of the end animation calls EndOfGame.
/// </summary>
public class TheEndAnimationEvents : MonoBehaviour 
{
	public static event Action OnEndOfGame;
	
	void EndOfGame()
	{
		if(OnEndOfGame != null)
			OnEndOfGame();
	}
}
