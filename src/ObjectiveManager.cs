using UnityEngine;

/// <summary>
/// Whether each of the level's three objectives is met; gameplay sets them.
/// </summary>
public class ObjectiveManager : UnitySingleton<ObjectiveManager>
{
	public bool objective_1_Success;
	public bool objective_2_Success;
	public bool objective_3_Success;
}
