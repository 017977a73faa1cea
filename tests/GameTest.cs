using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine with the example's scenes, as the program joins them, and
/// fails if a script threw along the way.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		Scenes.Register();
	}

	public void Dispose()
	{
		Assert.DoesNotContain(Engine.log, line => line.StartsWith("exception"));
	}

	/// <summary>Loads the scene and runs its first frame, where Start is called.</summary>
	protected static void Open(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	protected static T Get<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static void Tap(string name)
	{
		UIManager.Tap(Get<AutoSpriteControlBase>(name));
	}

	/// <summary>The player enters the trigger.</summary>
	protected static void Enter(string trigger)
	{
		GameObject.Find(trigger).SendMessage("OnTriggerEnter", Get<Collider>("Player"));
	}

	protected static int Count(string line)
	{
		return Engine.log.Count(l => l == line);
	}
}
