using UnityEngine;
using System;

/// <summary>
/// A blue stone. When the player enters it, it raises OnCollectedBlueStone with trippleCollect and is
/// gone.
/// </summary>
public class BlueStoneCollect : MonoBehaviour 
{
	public bool trippleCollect;
	
	public static event Action<bool> OnCollectedBlueStone;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			if(OnCollectedBlueStone != null)
				OnCollectedBlueStone(trippleCollect);
			
			Destroy(gameObject);
		}
	}
}
