// Stand-in for the ScreenWipe render effect, written from what the game's scripts call. It draws
// nothing: a shape wipe turns the second camera on, waits its time and turns the first camera off.
using System.Collections;
using UnityEngine;

public class ScreenWipe : MonoBehaviour
{
	public static ScreenWipe use;

	public enum ZoomType
	{
		Grow,
		Shrink
	}

	void Awake()
	{
		use = this;
	}

	public IEnumerator ShapeWipe(Camera cam1, Camera cam2, float wipeTime, ZoomType zoom, Mesh mesh, float rotateAmount, AnimationCurve curve)
	{
		Engine.Print("wipe " + zoom + " from " + cam1.name + " to " + cam2.name);
		cam2.gameObject.SetActive(true);
		yield return new WaitForSeconds(wipeTime);
		cam1.gameObject.SetActive(false);
	}
}
