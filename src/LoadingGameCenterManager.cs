/*
 * Asks Game Center to sign in the local player at scene start, unless the player is already
 * authenticated.
 */
using UnityEngine;
using Prime31;

public class LoadingGameCenterManager : MonoBehaviour 
{
	void Start()
	{
		if(!GameCenterBinding.isPlayerAuthenticated())
			GameCenterBinding.authenticateLocalPlayer();
	}
}
