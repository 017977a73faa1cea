/*
 * Plays a rotating shape wipe between the wipe camera and the main camera: a growing wipe when the
 * scene starts, and a shrinking one whenever the game, menu, intro or ending managers announce a
 * scene load. Awake builds the wipe objects under the main camera's root, then finds both cameras
 * by tag, so an object tagged WipeCamera must exist by then.
 */
using UnityEngine;
using System.Collections;

public class WipeManager : MonoBehaviour 
{
	[HideInInspector]
	public AnimationCurve curve;
	[HideInInspector]
	public Mesh shapeMesh;
	[HideInInspector]
	public Camera wipeCamera;
	[HideInInspector]
	public GameObject wipeBackGroundGO;
	
	private Camera _camera1;
	private Camera _camera2;
	
	private bool _inProgress;
	private bool _swap;
	
	private float _wipeTime = 1f;
	private float _rotateAmount = 360f;
	
	void Awake()
	{
		GameObject _wipeCameraGO = new GameObject("WipeCameraObjects");
		// The holder object is placed under the same root as the main camera.
		_wipeCameraGO.transform.parent = GameObject.FindGameObjectWithTag("MainCamera").transform.root;
		
		// The wipe camera and background are instantiated only when no scene object already has
		// the prefab's name.
		if(!GameObject.Find(wipeCamera.name))
		{
			Camera _wipeCameraInstance = Instantiate(wipeCamera) as Camera;
			_wipeCameraInstance.transform.parent = _wipeCameraGO.transform;
		}
		
		if(!GameObject.Find(wipeBackGroundGO.name))
		{
			GameObject _wipeBackgroundCamera = Instantiate(wipeBackGroundGO) as GameObject;
			_wipeBackgroundCamera.transform.parent = _wipeCameraGO.transform;
		}
		
		_camera1 = GameObject.FindGameObjectWithTag ("WipeCamera").camera;
		_camera2 = GameObject.FindGameObjectWithTag ("MainCamera").camera;
	}
	
	void OnEnable()
	{
		GameManager.OnLoadLevel += LoadLevel;
		
		//For Menu and TheEnd 
		MainMenuManager.OnLoadLevel += LoadLevel;
		IntroManager.OnLoadFirstLevel += LoadLevel;
		TheEndManager.OnLoadMainMenu += LoadLevel;
	}
	
	void OnDisable()
	{
		GameManager.OnLoadLevel -= LoadLevel;
		
		//For Menu and TheEnd 
		MainMenuManager.OnLoadLevel -= LoadLevel;
		IntroManager.OnLoadFirstLevel -= LoadLevel;
		TheEndManager.OnLoadMainMenu -= LoadLevel;
	}
	
	void Start()
	{
		DoWipe(ScreenWipe.ZoomType.Grow);
	}
	
	private void DoWipe(ScreenWipe.ZoomType  zoom)
	{
		// Calls made while a wipe runs are dropped, not queued, until EndWipe clears the flag
		// after _wipeTime seconds.
		if (_inProgress) return;
		_inProgress = true;		
		// _swap alternates the camera order. The Start wipe (swap true) passes the wipe camera
		// first, the next wipe passes the main camera first, and so on.
		_swap = !_swap;
		
		StartCoroutine (ScreenWipe.use.ShapeWipe(_swap ? _camera1 : _camera2, _swap ? _camera2 : _camera1, 
		                                         _wipeTime, zoom, shapeMesh, _rotateAmount, curve));
		StartCoroutine(EndWipe());
	}
	
	// The guard holds until the wipe has run its time, so a second wipe can't overlap it.
	private IEnumerator EndWipe()
	{
		yield return new WaitForSeconds(_wipeTime);
		_inProgress = false;
	}
	
	private void LoadLevel()
	{
		DoWipe(ScreenWipe.ZoomType.Shrink);
	}
}
