// Stand-in for Prime31's EtceteraAndroid local notifications (the device's): scheduling returns a new id and keeps the
// notification; cancelling removes it.
using System.Collections.Generic;

namespace Prime31
{
	public class AndroidNotificationConfiguration
	{
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
		public bool sound = true;
		public bool vibrate = true;
		public string smallIcon;
		public string largeIcon;
		public int requestCode = -1;

		public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
		{
			this.secondsFromNow = secondsFromNow;
			this.title = title;
			this.subtitle = subtitle;
			this.tickerText = tickerText;
		}
	}

	public static class EtceteraAndroid
	{
		public static Dictionary<int, AndroidNotificationConfiguration> scheduledNotifications = new Dictionary<int, AndroidNotificationConfiguration>();
		static int lastId;

		/// <summary>
		/// Nothing is posted to the device, unlike EtceteraAndroid: the configuration is only
		/// stored under the next id, starting at 1.
		/// </summary>
		public static int scheduleNotification(AndroidNotificationConfiguration notification)
		{
			scheduledNotifications[++lastId] = notification;
			return lastId;
		}

		public static void cancelNotification(int id) { scheduledNotifications.Remove(id); }
	}
}
