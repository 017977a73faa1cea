using UnityEngine;

/// <summary>
/// Links a control to its neighbours for gamepad moves. A list button's parentCompass is its list's
/// compass, and a list's compass holds the scrollList.
/// </summary>
public class UIGamepadCompass : MonoBehaviour 
{
	public GameObject up;
	public GameObject down;
	public GameObject left;
	public GameObject right;
	
	public UIGamepadCompass parentCompass;
	public UIScrollList scrollList;
	
	public GameObject GetNext(UIGamepadManager.GAMEPAD_DIRECTION dir)
	{
		switch(dir)
		{
		case UIGamepadManager.GAMEPAD_DIRECTION.UP:
			return up;
		case UIGamepadManager.GAMEPAD_DIRECTION.DOWN:
			return down;
		case UIGamepadManager.GAMEPAD_DIRECTION.LEFT:
			return left;
		case UIGamepadManager.GAMEPAD_DIRECTION.RIGHT:
			return right;
		default:
			return null;
		}
	}
}
