/*
 * Used in the loading scene. It finds the wipe and main cameras by tag, hides the wipe camera, and
 * loads MainMenu directly from Start.
 */
using UnityEngine;

public class WipeManagerLoading : MonoBehaviour 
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
		// Both tagged objects must exist at Awake, or the camera lookups fail.
		_camera1 = GameObject.FindGameObjectWithTag ("WipeCamera").camera;
		_camera2 = GameObject.FindGameObjectWithTag ("MainCamera").camera;
		// With the wipe camera deactivated, only the main camera renders during loading.
		_camera1.gameObject.SetActive(false);
	}
	
	void Start()
	{
		Application.LoadLevel("MainMenu");
	}
	
	private void DoWipe(ScreenWipe.ZoomType  zoom)
	{
		if (_inProgress) return;
		_inProgress = true;		
		_swap = !_swap;
		
		StartCoroutine (ScreenWipe.use.ShapeWipe(_swap ? _camera1 : _camera2, _swap ? _camera2 : _camera1, 
		                                         _wipeTime, zoom, shapeMesh, _rotateAmount, curve));
		_inProgress = false;
	}
	
	private void LoadLevel()
	{
		DoWipe(ScreenWipe.ZoomType.Shrink);
	}
}
