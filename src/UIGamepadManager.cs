/*
 * Lets a gamepad drive the menu controls by sending them pointer events (MOVE, MOVE_OFF, TAP,
 * PRESS, RELEASE) through one reused POINTER_INFO. Focus sits on activeControl; its
 * UIGamepadCompass gives the neighbour in each direction, and HoverFocusTo moves the hover state
 * there. Update first decides whether the gamepad or the mouse and touch is in use, then turns
 * stick input into focus moves that speed up while the stick is held. It also maps Fire1 and
 * registered hotkey buttons to taps, or to press and release for repeat buttons. The single
 * instance is found with FindObjectOfType and cached until it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGamepadManager : MonoBehaviour {

    public enum GAMEPAD_DIRECTION {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        NONE
    }

    /// <summary>
    /// Cached singleton, filled on first lookup and cleared in OnDestroy so the next scene searches
    /// again.
    /// </summary>
    static private UIGamepadManager s_Instance = null;

    /// <summary>
    /// Kept for each scroll list, keyed by GameObject instance id, so focus that returns to a list
    /// lands on its last hovered button.
    /// </summary>
    public class UIGamepadInfo{
		public UIListButton lastHoveredListButton;
	}
	
    /// <summary>
    /// Starting delay in seconds between repeated moves while the stick is held. Each axis copies
    /// it into its own value that then shrinks.
    /// </summary>
    public float scrollTimeThreshold = 0.5f;

    /// <summary>
    /// Links an Input button name to a control that receives a tap when that button goes down.
    /// </summary>
    public class HotkeyInfo
    {
        public string trigger;
        public AutoSpriteControlBase control;
        public HotkeyInfo(string theTrigger, AutoSpriteControlBase theControl) {
            trigger = theTrigger;
            control = theControl;
        }
    }

    private List<HotkeyInfo> hotkeys;
    /// <summary>
    /// Seconds a non-repeat button stays in its ACTIVE state before its TAP is sent.
    /// </summary>
    public float invokeDelayOnTap;
    
    /// <summary>
    /// Returns null when no manager is in the scene; in the editor it also logs an error.
    /// </summary>
    static public UIGamepadManager instance {
        get {
           if(s_Instance == null) {
              s_Instance = FindObjectOfType(typeof(UIGamepadManager)) as UIGamepadManager;
              if (s_Instance == null && Application.isEditor)
                 Debug.LogError ("Could not locate a UIGampadManager object. You should have exactly one UIGampadManager in the scene.");
           }                
           
           return s_Instance;
        }
    }
    
    /// <summary>
    /// Performs the same lookup as instance, but without logging.
    /// </summary>
    static public bool Exists() {
        if(s_Instance == null) {
           s_Instance = FindObjectOfType(typeof(UIGamepadManager)) as UIGamepadManager;
        }
        return (s_Instance != null);
     }
	 
    /// <summary>
    /// Raw axis values between -0.65 and 0.65 count as a neutral stick.
    /// </summary>
    private float deadzone = 0.65f;
	private bool useGamepad;
	private bool useGamepadIfAvailable = true;
	public bool mirrorCompasses = true;

	private bool gamepadAvailable;
	private UIManager uiManager;
	
	private AutoSpriteControlBase activeControl;
	private UIGamepadCompass activeCompass;

	public EZAnimation.EASING_TYPE listEaseType;
	public float listEaseTime = 0.25f;

	Dictionary<int,UIGamepadInfo> infoDict;

	private bool skipInputPolling;

	/// <summary>
	/// Gamepad mode is on at start only if a joystick is connected when Awake runs;
	/// CheckActiveInputMethod can switch it later.
	/// </summary>
	void Awake() {
        hotkeys = new List<HotkeyInfo>();
		ptr = new POINTER_INFO();
		gamepadAvailable =  Input.GetJoystickNames().Length > 0;
		if (useGamepadIfAvailable)
			useGamepad = gamepadAvailable;
		else
			useGamepad=false;
		scrollTimeThresholdVertical = scrollTimeThreshold;
		scrollTimeThresholdHorizontal = scrollTimeThreshold;
		infoDict = new Dictionary<int,UIGamepadInfo>();
	}

	void Start() {
		
		// Requires a UIManager on the same GameObject, because the delayed tap uses its blockInput
		// flag.
		uiManager = gameObject.GetComponent<UIManager>();
	}

    void OnDestroy() {
        s_Instance = null;
    }

    public void RegisterHotkey(string theTrigger, AutoSpriteControlBase theControl)
    {
        hotkeys.Add(new HotkeyInfo(theTrigger, theControl));
    }

	public bool GetIfUsingGamepad() {
		return useGamepad;
	}


	/// <summary>
	/// Creates the entry on first request, so the result is never null.
	/// </summary>
	public UIGamepadInfo GetUIGamepadInfo(GameObject theGO) {
		bool hasKey = infoDict.ContainsKey(theGO.GetInstanceID());
		if (!hasKey)
			infoDict.Add(theGO.GetInstanceID(), new UIGamepadInfo());
		return infoDict[theGO.GetInstanceID()];
	}
	/// <summary>
	/// Sends MOVE_OFF to clear the hover look of the control that lost focus.
	/// </summary>
	void RemoveHoverFrom(AutoSpriteControlBase unfocusedControl) {
		if (unfocusedControl==null)  return;
		ptr.Reset(0);
        ptr.evt = POINTER_INFO.INPUT_EVENT.MOVE_OFF;
        unfocusedControl.OnInput(ptr);
    }

	/// <summary>
	/// First object ever passed to HoverFocusTo, recorded even outside gamepad mode; used as a
	/// fallback focus target.
	/// </summary>
	private GameObject firstHoverObject;

	/// <summary>
	/// If the target is inactive, it is only activated and the call returns; focus moves on a later
	/// call. A scroll list passes focus to its remembered button or to its first item. The previous
	/// control gets MOVE_OFF only after the new one is hovered.
	/// </summary>
	public void HoverFocusTo(GameObject focusObject) {

		if (firstHoverObject == null)
			firstHoverObject = focusObject;

		if (!useGamepad) return;
		if (focusObject==null) return;

        if (!focusObject.activeSelf) {
            focusObject.SetActive(true);
            return;
        }
	
		AutoSpriteControlBase prevControl = activeControl;
	
		AutoSpriteControlBase controlToHover = focusObject.GetComponent<AutoSpriteControlBase>();
			
		if (controlToHover==null) {
			UIScrollList scrollList = focusObject.GetComponent<UIScrollList>();
			if (scrollList!=null) {
				UIGamepadInfo info = GetUIGamepadInfo(focusObject);
			 	IUIListObject item1 = scrollList.GetItem(0);
				if (info.lastHoveredListButton!=null) {
					controlToHover = info.lastHoveredListButton;
					controlToHover.gameObject.SetActive(true);
				}
				else if (item1 is AutoSpriteControlBase) {
					controlToHover = (AutoSpriteControlBase)(item1);
					controlToHover.gameObject.SetActive(true);
				} else {
					Debug.Log("Unsupported List content hit in UIGamepadManager");
					return;
				}
			}
		}
		if (controlToHover==null) {
			Debug.LogError("UIGamepadManager unsupported UIGamepadManager control hit");
			return;
		}
		
		ptr.Reset(0);
		ptr.evt = POINTER_INFO.INPUT_EVENT.MOVE;
		controlToHover.OnInput(ptr);
		
		activeControl = controlToHover;
		activeCompass = activeControl.gameObject.GetComponent<UIGamepadCompass>();
		
		if (activeControl is IUIListObject) {
			IUIListObject listObject= (IUIListObject) (activeControl);
			// List items need a UIGamepadCompass whose parentCompass holds the scroll list, so the
			// list can scroll the item into view.
			UIScrollList scrollList =  activeCompass.parentCompass.scrollList;
			if (scrollList==null) {
					Debug.LogError("scrollList null");
			} else {
				scrollList.ScrollToItem(listObject, listEaseTime, listEaseType);
				GetUIGamepadInfo(scrollList.gameObject).lastHoveredListButton = (UIListButton)(activeControl);
			}
		}
		
		if (prevControl!=null && prevControl!=controlToHover)
			RemoveHoverFrom(prevControl);
	}
	   
   
    /// <summary>
    /// Shared event object; each sender resets it before setting its event type.
    /// </summary>
    POINTER_INFO ptr;
	void SendTAP(IUIObject uiobject) {
		ptr.Reset(0);
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		uiobject.OnInput(ptr);
	}

    /// <summary>
    /// Plays the click sound at once, then holds the button in ACTIVE and blocks all input for
    /// invokeDelay. The TAP is sent with soundOnClick cleared so the sound does not play a second
    /// time, and the sound is restored afterwards.
    /// </summary>
    IEnumerator SendTAP_WithFakedDelay(float invokeDelay, UIButton button)
    {
        
        if (button.soundOnClick != null) {
			button.soundOnClick.PlayOneShot(button.soundOnClick.clip);
		}
        
        skipInputPolling = true;
        uiManager.blockInput = true;
        button.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        yield return new WaitForSeconds(invokeDelay);
        AudioSource clickSound_saved = button.soundOnClick;
        button.soundOnClick = null;
        SendTAP(button);
        button.soundOnClick = clickSound_saved;

        skipInputPolling = false;
        uiManager.blockInput = false;
    }
    
	/// <summary>
	/// A null control is ignored.
	/// </summary>
	void HandleTap(AutoSpriteControlBase control) {
		if (control == null) return;
        
        if (control is UIButton) {
            UIButton button = (UIButton) control;
            // Repeat buttons get PRESS now and RELEASE when Fire1 or the hotkey goes up (see
            // ReleaseButton), so they can repeat while held.
            if (button.repeat) {
                ptr.Reset(0);
                ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
                button.OnInput(ptr);
                pressedButton = button;
            }
            else {
                StartCoroutine(SendTAP_WithFakedDelay(invokeDelayOnTap, button));
            }
        }
        else {
            SendTAP(control);
            
            if (control == activeControl)
            {
                // these are the cases where the object is still highlighted after the object is activated
                // this should pretty much only happens after the hotkey activation
                ptr.Reset(0);
                ptr.evt = POINTER_INFO.INPUT_EVENT.MOVE;
                control.OnInput(ptr);
            }
        }
	}
	
	// The repeat button that got PRESS, released even if focus moved away meanwhile.
	UIButton pressedButton;

	/// <summary>
	/// Clears pressedButton before sending RELEASE. A button that still has focus goes back to OVER
	/// so it looks hovered again.
	/// </summary>
	void ReleaseButton(UIButton button) {
		pressedButton = null;
		ptr.Reset(0);
		ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
		button.OnInput(ptr);
		
		if (button==activeControl)
			button.SetControlState(UIButton.CONTROL_STATE.OVER);
	}
	
	/// <summary>
	/// Returns null when there is no compass or no active control. HoverFocusTo ignores null, so
	/// the move does nothing.
	/// </summary>
	GameObject GetNextGameObject(UIGamepadCompass compass , GAMEPAD_DIRECTION dir) {
		if (compass==null) return null;
		
		GameObject retGO = null;
		
		if (activeControl!=null) {
			if (compass!=null) {
				return compass.GetNext(dir);
			} else {
				Debug.LogError("Trying to gamepad navigate away from object that doesn't have a UIGamepadCompass");
			}
		}
		return retGO;
	}
	
	/// <summary>
	/// Tries these in order: the active control, the active compass, the first hovered object, then
	/// the first compass in the scene that is not on a list button, and finally any compass.
	/// </summary>
	void FindAndHoverToAnActiveControl() {
		if (activeControl!=null) {
			HoverFocusTo(activeControl.gameObject);
			return;
		} else if (activeCompass!=null) {
			HoverFocusTo(activeCompass.gameObject);
			return;
		} else if (firstHoverObject!=null) {
			HoverFocusTo(firstHoverObject);
			return;
		} else  {
			Object[] compassObjects = Object.FindObjectsOfType(typeof(UIGamepadCompass));
			for (int i=0;i<compassObjects.Length;i++) {
				UIGamepadCompass compass = (UIGamepadCompass)(compassObjects[i]);
				UIListButton listButton = compass.gameObject.GetComponent<UIListButton>();
				if (listButton==null) {
					HoverFocusTo(compass.gameObject);
					return;
				}
			}
			
			// if we couldn't find any active control i.e.it's a new scene,
			// let's go with whatever UIGamepadCompass in the scene
			activeCompass = (UIGamepadCompass) (FindObjectOfType(typeof(UIGamepadCompass)));
			if (activeCompass!=null)
				HoverFocusTo(activeCompass.gameObject);
		}
	}

	/// <summary>
	/// When nothing has focus yet, it first sets focus and then still moves one step from there.
	/// </summary>
	void MoveGamepadPointer(GAMEPAD_DIRECTION gdir) {
		if (activeCompass==null) {
			FindAndHoverToAnActiveControl();
		}

		GameObject goControl = GetNextGameObject(activeCompass, gdir);
		HoverFocusTo(goControl);
	}
	
	void MoveVertical(int dir) {
		// Positive means DOWN. PollGamepadStick passes -1 for a stick pushed up, so up moves focus
		// UP.
		GAMEPAD_DIRECTION gdir =  dir>0 ? GAMEPAD_DIRECTION.DOWN : GAMEPAD_DIRECTION.UP;
		MoveGamepadPointer(gdir);
	}
	
	void MoveHorizontal(int dir) {
		// Positive means LEFT. A stick pushed right passes -1, so focus moves RIGHT.
		GAMEPAD_DIRECTION gdir =  dir>0 ? GAMEPAD_DIRECTION.LEFT : GAMEPAD_DIRECTION.RIGHT;
		MoveGamepadPointer(gdir);
	}

	/// <summary>
	/// Any mouse click or touch turns gamepad mode off. Any non-zero Horizontal or Vertical axis
	/// turns it back on, and seeds activeControl from firstHoverObject when nothing has focus yet.
	/// </summary>
	void CheckActiveInputMethod() {
		if (useGamepad) {
			// check if changed to mouse
			if ( Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) ) {
				useGamepad=false;
			}
			if (Input.touchCount>0)
				useGamepad=false;
		} else if (useGamepadIfAvailable) {
			// not in mouse mode, so use gamepad after any input
			if (Input.GetAxis("Horizontal")!=0 || Input.GetAxis("Vertical")!=0) {
				if (activeControl==null && firstHoverObject!=null)
					activeControl=firstHoverObject.GetComponent<AutoSpriteControlBase>();
				useGamepad=true;
			}
		}		
	}

	/// <summary>
	/// The steps run in this order: choose the input mode, move focus with the stick, handle
	/// hotkeys, then handle Fire1. The whole frame is skipped while a delayed tap is pending.
	/// </summary>
	void Update() {
		if (skipInputPolling)
            return;

		CheckActiveInputMethod();
		if (useGamepad) {
			PollGamepadStick();

            for (int i = 0; i < hotkeys.Count; i++)
            {
                if (Input.GetButtonDown(hotkeys[i].trigger)) {
                    HandleTap(hotkeys[i].control);
                } else if (Input.GetButtonUp(hotkeys[i].trigger) && pressedButton!=null && hotkeys[i].control==pressedButton) {
                    ReleaseButton(pressedButton);
                }
            }

			if (Input.GetButtonDown("Fire1")) {
				HandleTap(activeControl);
			} else if (Input.GetButtonUp("Fire1")) {
				if (pressedButton!=null)
					ReleaseButton(pressedButton);
				else if (activeControl is UIButton)
					ReleaseButton((UIButton)activeControl);
			}
		}
	}
	int stickVerticalDir = 1;
	int stickHorizontalDir = 1;
	float stickVerticalCounter = 0;
	float stickHorizontalCounter = 0;
	float scrollTimeThresholdVertical;
	float scrollTimeThresholdHorizontal;
	
	float prevStickVertical = 0;
	float prevStickHorizontal = 0;
	/// <summary>
	/// The first push moves focus once. Holding the stick adds frame time, and each time that sum
	/// passes the threshold focus moves again and the threshold drops by 0.01, down to 0.03. From
	/// 0.5 the gaps are 0.5, 0.49, 0.48 and so on, reaching 0.03 after 47 repeats. The while loop
	/// allows several moves in one long frame.
	/// </summary>
	void PollGamepadStick() {
		// vertical axis
		float stickValueVertical = Input.GetAxisRaw("Vertical");
		if (stickValueVertical<deadzone && stickValueVertical>-deadzone)
			stickValueVertical = 0;
		
		if (stickValueVertical!=0) {
			// The stick was neutral last frame, so this is a fresh push.
			if (prevStickVertical==0) {
				scrollTimeThresholdVertical = scrollTimeThreshold;
				stickVerticalDir = stickValueVertical> 0 ? -1:1;
				MoveVertical(stickVerticalDir);
				stickVerticalCounter = 0;
			}else {
				int newDir = stickValueVertical>0 ? -1 : 1;
				if (newDir==stickVerticalDir) {
					stickVerticalCounter+=Time.deltaTime;
					while (stickVerticalCounter>scrollTimeThresholdVertical) {
						MoveVertical(stickVerticalDir);
						stickVerticalCounter-=scrollTimeThresholdVertical;
						scrollTimeThresholdVertical-=0.01f;
						if (scrollTimeThresholdVertical<0.03f) scrollTimeThresholdVertical = 0.03f;
					}
				} else {
					scrollTimeThresholdVertical = scrollTimeThreshold;
					stickVerticalCounter=0;
					stickVerticalDir = newDir;
					MoveVertical(stickVerticalDir);
				}
			}
		} else {
			scrollTimeThresholdVertical = scrollTimeThreshold;
			stickVerticalCounter=0;
		}
		// The value is stored after the deadzone, so small drift counts as neutral and the next
		// push is treated as fresh.
		prevStickVertical = stickValueVertical;
		
		// horizontal axis
    	float stickValueHorizontal = Input.GetAxisRaw("Horizontal");
		if (stickValueHorizontal<deadzone && stickValueHorizontal>-deadzone)
			stickValueHorizontal = 0;
		
		// The horizontal axis follows the same timing rules as the vertical one, with its own
		// counter and threshold.
		if (stickValueHorizontal!=0) {
			if (prevStickHorizontal==0) {
				scrollTimeThresholdHorizontal = scrollTimeThreshold;
				stickHorizontalDir = stickValueHorizontal> 0 ? -1:1;
				MoveHorizontal(stickHorizontalDir);
				stickHorizontalCounter = 0;
			}else {
				int newDir = stickValueHorizontal>0 ? -1 : 1;
				if (newDir==stickHorizontalDir) {
					stickHorizontalCounter+=Time.deltaTime;
					while (stickHorizontalCounter>scrollTimeThresholdHorizontal) {
						MoveHorizontal(stickHorizontalDir);
						stickHorizontalCounter-=scrollTimeThresholdHorizontal;
						scrollTimeThresholdHorizontal-=0.01f;
						if (scrollTimeThresholdHorizontal<0.03f) scrollTimeThresholdHorizontal = 0.03f;
					}
				} else {
					scrollTimeThresholdHorizontal = scrollTimeThreshold;
					stickHorizontalCounter=0;
					stickHorizontalDir = newDir;
					MoveHorizontal(stickHorizontalDir);
				}
			}
		} else {
			scrollTimeThresholdHorizontal = scrollTimeThreshold;
			stickHorizontalCounter=0;
		}
		prevStickHorizontal = stickValueHorizontal;
		
	}
}
