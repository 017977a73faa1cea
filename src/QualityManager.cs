using UnityEngine;

/// <summary>
/// Picks a quality level once from the iOS device generation. Index 0 is used for the newest
/// devices and 2 for the oldest.
/// </summary>
public class QualityManager : MonoBehaviour 
{
	void Awake()
	{
		switch(iPhone.generation)
		{
		//Low Quality Setting - iPhone 3GS and iPod Touch 3.
		case iPhoneGeneration.iPhone3GS:
		case iPhoneGeneration.iPodTouch3Gen:
			// With false, expensive changes such as anti-aliasing are not applied at once.
			QualitySettings.SetQualityLevel(2, false);	
			break;
		//Medium Quality Setting - iPhone 4, iPhone 4S, iPod Touch 4, iPad 1, iPad 2 and iPad Mini.
		case iPhoneGeneration.iPad1Gen:
		case iPhoneGeneration.iPhone4:
		case iPhoneGeneration.iPodTouch4Gen:
		case iPhoneGeneration.iPad2Gen:
		case iPhoneGeneration.iPhone4S:
		case iPhoneGeneration.iPadMini1Gen:
			QualitySettings.SetQualityLevel(1, false);
			break;
		//High Quality Setting - iPhone 5, iPhone 5C, iPhone 5S, iPod Touch 5, iPad 3, iPad 4, iPad Air and iPad Mini 2.
		case iPhoneGeneration.iPad3Gen:
		case iPhoneGeneration.iPhone5:
		case iPhoneGeneration.iPodTouch5Gen:
		case iPhoneGeneration.iPad4Gen:
		case iPhoneGeneration.iPhone5C:
		case iPhoneGeneration.iPhone5S:
		case iPhoneGeneration.iPadAir1:
		case iPhoneGeneration.iPadMini2Gen:
			QualitySettings.SetQualityLevel(0, false);
			break;
		//Unknown iOS devices are configured by resolution.
		case iPhoneGeneration.iPhoneUnknown:
		case iPhoneGeneration.iPadUnknown:
		case iPhoneGeneration.iPodTouchUnknown:
			
			SetQuality();
			break;
		//Unknown
		default:
			
			SetQuality();
			break;
		}	
	}
	
	/// <summary>
	/// Falls back on screen width in pixels: below 800 gets 2, 800 to 1199 gets 1, 1200 and up gets
	/// 0. Example: width 1136 gets level 1.
	/// </summary>
	private void SetQuality()
	{
		//Configure device by device.
		int _deviceResolutionWidth = Screen.width;
		
		if(_deviceResolutionWidth < 800)
			QualitySettings.SetQualityLevel(2, false);
		else if(_deviceResolutionWidth >= 800 && _deviceResolutionWidth < 1200)
			QualitySettings.SetQualityLevel(1, false);
		else if(_deviceResolutionWidth >= 1200)
			QualitySettings.SetQualityLevel(0, false);
	}
}
