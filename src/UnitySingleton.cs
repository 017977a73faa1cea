using UnityEngine;

/// <summary>
/// Base for scripts that have one instance in a scene. Instance is found in the scene on first use,
/// and found again once the scene that held it is gone.
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	
	public static T Instance
	{
		get
		{
			if(_instance == null)
				_instance = FindObjectOfType(typeof(T)) as T;
			
			return _instance;
		}
	}
}
