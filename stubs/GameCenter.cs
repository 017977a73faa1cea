// Stand-in for Prime31's Game Center plugin (sign-in and achievements service), written from what the
// game's scripts call. Signing in succeeds at once for a local player; a report answers at once,
// finished for a signed-in player and failed otherwise. It prints each call.
using System;
using UnityEngine;

namespace Prime31
{
	public static class GameCenterBinding
	{
		/// <summary>Whether the local player is signed in; the host or a test may sign the player out.</summary>
		public static bool signedIn;

		public static bool isPlayerAuthenticated()
		{
			return signedIn;
		}

		public static void authenticateLocalPlayer()
		{
			signedIn = true;
			Engine.Print("Game Center: signed in");
		}

		public static void showAchievements()
		{
			Engine.Print("Game Center: achievements shown");
		}

		public static void showCompletionBannerForAchievements()
		{
			Engine.Print("Game Center: completion banners on");
		}

		public static void reportAchievement(string identifier, float percentComplete)
		{
			Engine.Print("Game Center: report " + identifier + " " + percentComplete + "%");
			GameCenterManager.Answer(identifier, signedIn);
		}
	}

	public static class GameCenterManager
	{
		public static event Action<string> reportAchievementFailedEvent;
		public static event Action<string> reportAchievementFinishedEvent;

		internal static void Answer(string identifier, bool finished)
		{
			Action<string> handler = finished ? reportAchievementFinishedEvent : reportAchievementFailedEvent;
			if (handler != null)
				handler(identifier);
		}
	}
}
