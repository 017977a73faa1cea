using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Builds the end-of-level star panel under the "GUI" object. It gives each objective one root and
/// orders the roots left to right by weight.
/// </summary>
public class Objectives_GUI_Instantiate : MonoBehaviour 
{
	public GameObject objective_1_TextObj;
	public GameObject objective_2_TextObj;
	public GameObject objective_3_TextObj;
	
	public GameObject timeSphere;
	public GameObject blueStoneSphere;
	public GameObject medallionSphere;
	
	public GameObject starEmpty;
	public GameObject starSolid;	
	public GameObject starBackground;
	
	public GameObject objectiveMainPanel;
	
	private GameObject _objective_1_Root;
	private GameObject _objective_2_Root;
	private GameObject _objective_3_Root;
	
	private bool _objective_1_starHasInstantiated = false;
	private bool _objective_2_starHasInstantiated = false;
	private bool _objective_3_starHasInstantiated = false;
	
	/// <summary>
	/// Three slots: left, raised centre, right. Sorting assigns roots to these slots in order, so
	/// the first slot is always the leftmost.
	/// </summary>
	private Vector3 _objective_1_Point = new Vector3(-5.3f, -1.88f, 0f);
	private Vector3 _objective_2_Point = new Vector3(0f, -0.95f, 0f);
	private Vector3 _objective_3_Point = new Vector3(5.3f, -1.88f, 0f);
		
	//Stars instantiate at the Stars Panel. First, there should be a background for Stars.
	//Then, 2 more panels are created for Objectives. For each Objectives Score, their roots are assigned to the panels. 
	//And the score text objects are generated seperate.
	
	public static event Action<GameObject, float> OnAnimateStartPanel;
	
	//To order all components on the panel at the right location, some of them has an weight based on their importance.
	//For example, timeSphere is 3 for objective_1. So, total weigth is 3. 
	//objective_2_root's total weight is 2. objective_3_root's total weight is 1.
	private int _objective_1_Weight = 3;
	private int _objective_2_Weight = 2;
	private int _objective_3_Weight = 1;
	
	void Awake()
	{
		//To assign components to GUI root.
		Transform _myGUiTransform = GameObject.Find("GUI").transform;
		
		//PanelMainObject is instantiated and assigned to GUI root.
		GameObject _instantiatedPanel = Instantiate(objectiveMainPanel) as GameObject;
		// World position is set before parenting. Assigning transform.parent keeps the world
		// position, so the panel stays at screen centre.
		_instantiatedPanel.transform.position = ScreenPlacement.center;
		_instantiatedPanel.transform.parent = _myGUiTransform;
		
		//Second packet stars' background also is instantiated and assigned to panel.
		GameObject _instantiatedPanelStarBackground = Instantiate(starBackground) as GameObject;
		_instantiatedPanelStarBackground.transform.parent = _instantiatedPanel.transform;
		_instantiatedPanelStarBackground.transform.localPosition = Vector3.forward * 0.2f; //Assign component Z axis negative direction.
		
		//Roots for objectives are created and assigned to panel with their location.
		_objective_1_Root = new GameObject("Objective_1_Root");
		_objective_1_Root.transform.parent = _instantiatedPanel.transform;
		// localPosition is set after parenting so the point is relative to the panel, not the
		// world.
		_objective_1_Root.transform.localPosition = _objective_1_Point;
		
		_objective_2_Root = new GameObject("Objective_2_Root");
		_objective_2_Root.transform.parent = _instantiatedPanel.transform;
		_objective_2_Root.transform.localPosition = _objective_2_Point;
		
		_objective_3_Root = new GameObject("Objective_3_Root");
		_objective_3_Root.transform.parent = _instantiatedPanel.transform;
		_objective_3_Root.transform.localPosition = _objective_3_Point;
		
		//All Sphere child classes are instantiated and assigned to root.
		GameObject _timeSphereInstance = Instantiate(timeSphere) as GameObject;
		_timeSphereInstance.transform.parent = _objective_1_Root.transform;
		_timeSphereInstance.transform.localPosition = Vector3.zero;
		
		GameObject _blueStoneSphereInstance = Instantiate(blueStoneSphere) as GameObject;
		_blueStoneSphereInstance.transform.parent = _objective_2_Root.transform;
		_blueStoneSphereInstance.transform.localPosition = Vector3.zero;
		
		GameObject _medallionSphereInstance = Instantiate(medallionSphere) as GameObject;
		_medallionSphereInstance.transform.parent = _objective_3_Root.transform;
		_medallionSphereInstance.transform.localPosition = Vector3.zero;
		
		//Instantiate all objectives text objects.
		GameObject _objective_1_TextObjInstance = Instantiate(objective_1_TextObj) as GameObject;
		_objective_1_TextObjInstance.transform.parent = _objective_1_Root.transform;
		_objective_1_TextObjInstance.transform.localPosition = Vector3.zero;
		
		GameObject _objective_2_TextObjInstance = Instantiate(objective_2_TextObj) as GameObject;
		_objective_2_TextObjInstance.transform.parent = _objective_2_Root.transform;
		_objective_2_TextObjInstance.transform.localPosition = Vector3.zero;
		
		GameObject _objective_3_TextObjInstance = Instantiate(objective_3_TextObj) as GameObject;
		_objective_3_TextObjInstance.transform.parent = _objective_3_Root.transform;
		_objective_3_TextObjInstance.transform.localPosition = Vector3.zero;
	}
	
	void OnEnable()
	{
		//Game manager sends an event when all objectives' scores has taken and managed.
		//Start panel function is called after that.
		GameManager.OnCallStarPanel += CallPanel;
	}
	
	void OnDisable()
	{
		GameManager.OnCallStarPanel -= CallPanel;
	}
	
	void Start()
	{
		// Stars already earned when the scene starts get +6, which outranks the +3 an animated
		// star gets in CallPanel. Example: if only objective 3 is earned here, the weights are 3,
		// 2 and 7, and objective 3 moves to the left slot.
		if(ObjectiveManager.Instance.objective_1_Success)
		{
			// This flag stops CallPanel from animating a second star on the same root.
			_objective_1_starHasInstantiated = true;
			
			//If the star objective is success, it might instantiated without animation process so that weigth is increased for
			//objective's GameObjects location order. For example, 6 weight more than starEmpty and starSolid.
			_objective_1_Weight += 6;
			
			GameObject _instantiatedStarObject = Instantiate(starSolid) as GameObject;
			_instantiatedStarObject.transform.parent = _objective_1_Root.transform;
			_instantiatedStarObject.transform.localPosition = Vector3.zero;
		}
		if(ObjectiveManager.Instance.objective_2_Success)
		{
			_objective_2_starHasInstantiated = true;
			_objective_2_Weight += 6;
			
			GameObject _instantiatedStarObject = Instantiate(starSolid) as GameObject;
			_instantiatedStarObject.transform.parent = _objective_2_Root.transform;
			_instantiatedStarObject.transform.localPosition = Vector3.zero;
		}
		if(ObjectiveManager.Instance.objective_3_Success)
		{
			_objective_3_starHasInstantiated = true;
			_objective_3_Weight += 6;
			
			GameObject _instantiatedStarObject = Instantiate(starSolid) as GameObject;
			_instantiatedStarObject.transform.parent = _objective_3_Root.transform;
			_instantiatedStarObject.transform.localPosition = Vector3.zero;
		}
		//At the end of Start, it is ordered by the distances. The GameObject with the highest weight is at the left most location.
		SortObjectiveGameObjectsRoots();
	}
	
	/// <summary>
	/// Each earned objective that has no star yet adds waitForStar, so stars appear one after
	/// another. Example: with waitForPanel 1 and waitForStar 0.5, two stars spawn at 1.5 s and 2.0
	/// s, and starAnimationsDuration is 1.0.
	/// </summary>
	void CallPanel(float waitForPanel, float waitForStar)
	{
		//Star animation waits for a while.
		float _waitTimeToAnimate = waitForPanel;
		
		float _firstPitch = 1.0f; //This is for Audio effect on star animation.
		float _pitchGap = 0.25f; //Gap is constant due to all level's objective is 3. Second and third is 1.25 and 1.50.
		
		//The animation order depends on left to right. So it only using for first star. At the end off the first star animation
		//_animationOrder is turned as flase.
		bool _animationOrder = true;
		
		//If the objective star is succeeded, animation occurs. Then, new star object is instantiated and put up into root again.
		//During the process, wait time is affected by the animation.
		if(ObjectiveManager.Instance.objective_1_Success && !_objective_1_starHasInstantiated)
		{
			// The delay grows before the coroutine starts, so even the first star waits
			// waitForPanel + waitForStar.
			_waitTimeToAnimate += waitForStar;
			
			_objective_1_Weight += 3;
			
			if(_animationOrder)
			{
				_animationOrder = false;
				// Animated stars play at pitches 1.0, 1.25 and 1.5 in left-to-right objective
				// order, whatever star came first at Start.
				_firstPitch = 1.0f;
			}
			else
				_firstPitch += _pitchGap;

			StartCoroutine(GetTheStarObject(_waitTimeToAnimate, _objective_1_Root.transform, _firstPitch));
		}
		if(ObjectiveManager.Instance.objective_2_Success && !_objective_2_starHasInstantiated)
		{
			_waitTimeToAnimate += waitForStar;
			
			_objective_2_Weight += 3;
			
			if(_animationOrder)
			{
				_animationOrder = false;
				_firstPitch = 1.0f;
			}
			else
				_firstPitch += _pitchGap;
			
			StartCoroutine(GetTheStarObject(_waitTimeToAnimate, _objective_2_Root.transform, _firstPitch));	
		}
		if(ObjectiveManager.Instance.objective_3_Success && !_objective_3_starHasInstantiated)
		{
			_waitTimeToAnimate += waitForStar;
			
			_objective_3_Weight += 3;
			
			if(_animationOrder)
			{
				_animationOrder = false;
				_firstPitch = 1.0f;
			}
			else
				_firstPitch += _pitchGap;
			
			StartCoroutine(GetTheStarObject(_waitTimeToAnimate, _objective_3_Root.transform, _firstPitch));
		}
		
		//This float is using for GA events. It waits for star animation process to finish.
		GameManager.Instance.starAnimationsDuration = _waitTimeToAnimate - waitForPanel;
		
		//After new star instances are put up, they should be at the right place once again.
		SortObjectiveGameObjectsRoots();
	}
	
	//Increasing weights can be the reason to change the star's orders. If so, this function call everything back.
	private void SortObjectiveGameObjectsRoots()
	{
		//To store all objectives roots and corresponding weigths, Dictionary package is perfect.
		Dictionary<GameObject, int> _myDictionary = new Dictionary<GameObject, int>(3);
		// The three roots are distinct objects, so Add never meets a duplicate key here.
		_myDictionary.Add(_objective_1_Root, _objective_1_Weight);
		_myDictionary.Add(_objective_2_Root, _objective_2_Weight);
		_myDictionary.Add(_objective_3_Root, _objective_3_Weight);
		
		//Dictionaries can not be sort so that key and value locations are put a collection to sorting.
		var _tmpList = _myDictionary.ToList(); 
  		//Order the collection. Greather than number is first element.
		_tmpList.Sort((firstPair, nextPair) => 
		{
  			// Sorts in descending order. Base weights 3, 2, 1 plus bonuses of 3 or 6 always leave
  			// each weight with a different remainder mod 3. Two roots therefore never tie, even
  			// though List.Sort is not stable.
  			return nextPair.Value.CompareTo(firstPair.Value);
		});

		//Set positions again.
		var _obj_First_Position = _tmpList.ElementAt(0).Key;
		// Highest weight takes the left slot, lowest the right.
		_obj_First_Position.transform.localPosition = _objective_1_Point;
		
		var _obj_Second_Position = _tmpList.ElementAt(1).Key;
		_obj_Second_Position.transform.localPosition = _objective_2_Point;
		
		var _obj_Third_Position = _tmpList.ElementAt(2).Key;
		_obj_Third_Position.transform.localPosition = _objective_3_Point;
	}
	
	/// <summary>
	/// Waits, then adds a solid star under the root and passes it with its pitch to the
	/// OnAnimateStartPanel listener. With no listener the star simply appears.
	/// </summary>
	private IEnumerator GetTheStarObject(float waitTime, Transform rootObject, float pitch)
	{
		yield return new WaitForSeconds(waitTime);
		GameObject _tmpStarObj = Instantiate(starSolid) as GameObject;
		
		_tmpStarObj.transform.parent = rootObject;
		_tmpStarObj.transform.localPosition = Vector3.zero;
		
		if(OnAnimateStartPanel != null)
		OnAnimateStartPanel(_tmpStarObj, pitch);
	}
}
