// Stand-in for the GA analytics SDK (service), written from what the game's scripts call: a design
// event is recorded in the engine's log and printed, and sent nowhere.
using System.Globalization;
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Engine.Print("analytics " + eventName);
			}

			public static void NewEvent(string eventName, float eventValue)
			{
				Engine.Print("analytics " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
			}
		}
	}
}
