using UnityEngine;
using System;

/// <summary>
/// Trigger at the end of a level. Raises OnEndOfLevel when the player enters it.
/// </summary>
public class EndOfLevelTrigger : MonoBehaviour 
{
	public static event Action OnEndOfLevel;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player" && OnEndOfLevel != null)
			OnEndOfLevel();
	}
}
