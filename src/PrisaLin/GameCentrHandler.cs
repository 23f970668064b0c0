/*
 * Wraps Google Play Games behind static calls for sign-in, leaderboard scores, achievement
 * progress and their built-in UIs. Awake registers the single instance and activates the platform,
 * so it must run before any static call. Authenticate sets the ready flag that gates every report
 * and UI call. On success it also marks the player data as signed in, then saves.
 */
using System;
using System.Collections.Generic;
using Common;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace PrisaLin {
	public class GameCentrHandler : MonoBehaviour
	{
		private static GameCentrHandler Instance = null;

		private static Action<bool> OnAutentificate = new Action<bool>(a => { });

		/// <summary>
		/// Set only in Authenticate's callback: false until sign-in succeeds, and false again if a
		/// later attempt fails.
		/// </summary>
		private bool IsReady;

		/// <summary>
		/// Keys are player event names; SendAchievement ignores any event without an entry.
		/// </summary>
		private static readonly Dictionary<string, string> GPGSAchievements = new Dictionary<string, string>
		{

		{ TypeOfPlayerEvent.tap.ToString(), "YOUR_ACHIEVEMENT_ID_TAP" },
		{ TypeOfPlayerEvent.earn_sc.ToString(), "YOUR_ACHIEVEMENT_ID_EARN_SC" },
		{ TypeOfPlayerEvent.earn_pc.ToString(), "YOUR_ACHIEVEMENT_ID_EARN_PC" },
		{ TypeOfPlayerEvent.mission_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION_SUCCEED" },
		{ TypeOfPlayerEvent.click_revenue.ToString(), "YOUR_ACHIEVEMENT_ID_CLICK_REVENUE" },
		{ TypeOfPlayerEvent.investment_revenue.ToString(), "YOUR_ACHIEVEMENT_ID_INVESTMENT_REVENUE" },
		{ TypeOfPlayerEvent.mission_rescue_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION_RESCUE" },
		{ TypeOfPlayerEvent.mission_exploration_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION_EXPLORATION" },
		{ TypeOfPlayerEvent.mission_investigation_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION_INVESTIGATION" },
		{ TypeOfPlayerEvent.mission_diplomatic_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION_DIPLOMATIC" },
		{ TypeOfPlayerEvent.mission_conspiracy_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION_CONSPIRACY" },
		{ TypeOfPlayerEvent.mission0_mission_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION0" },
		{ TypeOfPlayerEvent.mission1_mission_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION1" },
		{ TypeOfPlayerEvent.mission2_mission_succeed.ToString(), "YOUR_ACHIEVEMENT_ID_MISSION2" },
		{ TypeOfPlayerEvent.vip_task_complete.ToString(), "YOUR_ACHIEVEMENT_ID_VIP_TASK_COMPLETE" }
	};

		private void Awake()
		{
			Instance = this;
			PlayGamesClientConfiguration config;
			config = new PlayGamesClientConfiguration.Builder().Build();

			PlayGamesPlatform.InitializeInstance(config);
			// recommended for debugging:
			PlayGamesPlatform.DebugLogEnabled = true;
			// Activate the Google Play Games platform
			PlayGamesPlatform.Activate();
		}

		public static void Authenticate(IPlayerData playerData, ISaveManager saveManager, Action<bool> callback)
		{
			Social.localUser.Authenticate(delegate (bool success)
			{
				// Relies on Instance being set when the callback runs.
				Instance.IsReady = success;
				if (success)
				{
					playerData.IsAuthGameCenter = true;
				}
				callback(success);
				// Saves after the callback, whether or not sign-in succeeded.
				saveManager.Save(true, false);
			});
		}

		public static void SendScore(int score)
		{
			if (!Instance.IsReady)
			{
				return;
			}

			// The report's result is ignored.
			Social.ReportScore(score, "YOUR_LEADERBOARD_ID", delegate (bool success)
			{
			});
		}

		public static void ShowLeaderBoard()
		{
			if (!Instance.IsReady)
			{
				return;
			}

			Social.ShowLeaderboardUI();
		}

		public static void SendAchievement(string id, double progress)
		{
			// Unlike the other static calls, this one returns quietly if no handler exists yet.
			if (Instance == null)
			{
				return;
			}

			if (!Instance.IsReady)
			{
				return;
			}

			if (!GPGSAchievements.ContainsKey(id))
			{
				return;
			}

			Social.ReportProgress(GPGSAchievements[id], progress, delegate (bool success)
			{
			});
		}

		public static void ShowAchievements()
		{
			Debug.LogError("ShowAchievements 1 ");
			if (!Instance.IsReady)
			{
				return;
			}
			Debug.LogError("ShowAchievements 2 ");
			Social.ShowAchievementsUI();
		}
	}
}
