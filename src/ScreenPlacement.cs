using UnityEngine;

public static class ScreenPlacement
{
	/// <summary>
	/// The world point at the centre of the main camera's view. The camera looks along the z axis, so
	/// that is the point straight ahead of it on the z = 0 plane.
	/// </summary>
	public static Vector3 center
	{
		get
		{
			Vector3 _cameraPosition = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
			return new Vector3(_cameraPosition.x, _cameraPosition.y, 0f);
		}
	}
}
