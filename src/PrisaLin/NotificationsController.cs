/*
 * Schedules three local notifications, with IDs 0, 1 and 2, when the app is paused or quits, and
 * cancels them on the first Update so none stays pending while the game runs. Nothing is scheduled
 * while the NOTIFICATIONS preference is 0, and the mission notification also needs a process owner
 * from SetDependencies.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
	public class NotificationsController : MonoBehaviour, INotificationsController
	{
		private const int MAX_TIME_OFFLINE_REVENUE = 24 * 60 * 60;
		private const int NOTIFICATION_ID = 0;
		private const int NOTIFICATION_END_MISSION_ID = 1;
		private const int NOTIFICATION_COLLECTED_PASSIVE_REVENUE_ID = 2;

		private bool isInit;

		private IProcessOwner _processOwner;

		private void Start()
		{
		}

		private void Update()
		{
			if (!isInit)
			{
				isInit = true;
				// The literals match the three ID constants declared above.
				LocalNotification.CancelNotification(0);
				LocalNotification.CancelNotification(1);
				LocalNotification.CancelNotification(2);
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				RegLocalNotification();
			}
		}

		private void OnApplicationQuit()
		{
			RegLocalNotification();
		}

		private void RegLocalNotification()
		{
			// The preference defaults to 1, so notifications stay on until 0 is stored.
			if (PlayerPrefs.GetInt("NOTIFICATIONS", 1) == 0)
			{
				return;
			}

			if (Configs.Instance != null)
			{
				// timerLastGameTime is multiplied by 60 (30 gives 1800), the same factor used in
				// MAX_TIME_OFFLINE_REVENUE, where 24 * 60 * 60 = 86400.
				RegNotificationDelayed(
					Configs.Instance.common.timerLastGameTime * 60,
					NOTIFICATION_ID,
					"notification_alert_action",
					"notification_alert_body"
				);
			}

			if (_processOwner != null)
			{
				var currentProcess = _processOwner.GetActiveMission();
				if (currentProcess != null)
				{
					// The long cast drops the fraction: a Duration of 120.7 minus a Progress of
					// 20.2 is 100.5, which is scheduled as 100.
					var delay = currentProcess.Duration - currentProcess.Progress;
					RegNotificationDelayed(
						(long)delay,
						NOTIFICATION_END_MISSION_ID,
						"notification_alert_mission_action",
						"notification_alert_mission_body"
					);
				}
			}

			RegNotificationDelayed(
				MAX_TIME_OFFLINE_REVENUE,
				NOTIFICATION_COLLECTED_PASSIVE_REVENUE_ID,
				"notification_alert_revenue_action",
				"notification_alert_revenue_body"
			);
		}

		private void RegNotification(DateTime time)
		{
		}

		private void RegNotificationDelayed(long delay, int ID, string keyAction, string keyBody)
		{
			// Texts are localized when they are scheduled, so they use the language active at
			// pause or quit.
			LocalNotification.SendNotification(
				ID,
				delay,
				Localization.GetString(keyAction),
				Localization.GetString(keyBody),
				new Color32(0xff, 0x44, 0x44, 255),
				true,
				true,
				true,
				"notify_icon_small",
				LocalNotification.NotificationExecuteMode.Inexact
			);
		}

		/// <summary>
		/// Off cancels the pending reminders; RegLocalNotification then schedules none until it is on.
		/// </summary>
		public static void EnableNotifications(bool isEnable)
		{
			if (!isEnable)
			{
				LocalNotification.CancelNotification(NOTIFICATION_ID);
				LocalNotification.CancelNotification(NOTIFICATION_END_MISSION_ID);
				LocalNotification.CancelNotification(NOTIFICATION_COLLECTED_PASSIVE_REVENUE_ID);
			}
		}

		public void SetDependencies(IProcessOwner processOwner)
		{
			_processOwner = processOwner;
		}
	}
}
