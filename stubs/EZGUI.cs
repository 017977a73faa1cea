// Stand-in for EZ GUI, the UI controls library, written from what the game's scripts call. Controls
// print the input they receive; a button plays its click sound and calls the script method it is set
// to invoke. UIManager.Tap is the host's side: a mouse tap on a control.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF
	}

	public INPUT_EVENT evt;

	public void Reset(int id)
	{
		evt = INPUT_EVENT.NO_CHANGE;
	}
}

public interface IUIObject
{
	void OnInput(POINTER_INFO ptr);
}

public interface IUIListObject : IUIObject
{
}

public abstract class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	public virtual void OnInput(POINTER_INFO ptr)
	{
		Engine.Print(name + " " + ptr.evt);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE
	}

	public CONTROL_STATE controlState;
	public AudioSource soundOnClick;
	/// <summary>Calls the method on press and every frame while held, instead of on tap.</summary>
	public bool repeat;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	public void SetControlState(CONTROL_STATE state)
	{
		controlState = state;
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		base.OnInput(ptr);
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.MOVE:
			SetControlState(CONTROL_STATE.OVER);
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			SetControlState(CONTROL_STATE.NORMAL);
			break;
		case POINTER_INFO.INPUT_EVENT.PRESS:
			SetControlState(CONTROL_STATE.ACTIVE);
			if (repeat)
				InvokeMethod();
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (soundOnClick != null)
				soundOnClick.PlayOneShot(soundOnClick.clip);
			SetControlState(CONTROL_STATE.NORMAL);
			if (!repeat)
				InvokeMethod();
			break;
		}
	}

	void Update()
	{
		if (repeat && controlState == CONTROL_STATE.ACTIVE)
			InvokeMethod();
	}

	void InvokeMethod()
	{
		if (scriptWithMethodToInvoke != null)
			scriptWithMethodToInvoke.Call(methodToInvoke, null);
	}
}

public class UIListButton : UIButton, IUIListObject
{
}

public class UIScrollList : MonoBehaviour
{
	public List<IUIListObject> items = new List<IUIListObject>();

	public IUIListObject GetItem(int index)
	{
		return items[index];
	}

	public void ScrollToItem(IUIListObject item, float scrollTime, EZAnimation.EASING_TYPE easing)
	{
		Engine.Print(name + " scrolls to " + ((Component)item).name);
	}
}

public class UIManager : MonoBehaviour
{
	public bool blockInput;

	public static UIManager instance
	{
		get { return FindObjectOfType(typeof(UIManager)) as UIManager; }
	}

	/// <summary>The host's side: a mouse tap on the control, passed on unless input is blocked.</summary>
	public static void Tap(IUIObject control)
	{
		if (instance == null || !instance.blockInput)
			control.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP });
		Engine.Click();
	}
}

public class EZAnimation
{
	public enum EASING_TYPE
	{
		Linear
	}
}
