/*
 * Holds the string keys passed as event names to the analytics manager's LogEvent. The keys are
 * grouped as menu, game, app, in-app purchase, ad, device and boot events. Callers such as the
 * device specs manager use these fields instead of literals, so each value is exactly the text
 * recorded, and editing one renames that event in the collected data.
 */
using UnityEngine;

namespace Zalvevex.Common {
	public class CommonEvents  {
		
		// MENU
		public static string NONE = "none";
		public static string SCREEN_MAIN_MENU = "screen_main_menu";
		public static string SCREEN_OPTIONS = "screen_options";
		public static string SCREEN_ACHIEVEMENTS = "screen_achievements";
		public static string SCREEN_HIGHSCORES = "screen_highscores";
		public static string SCREEN_PAUSE = "screen_pause";
		public static string BUTTON_CREDITS = "button_credits";
		public static string BUTTON_HAND = "button_hand";

		// MENU & GAME
		public static string GAME_QUIT = "game_quit";
		public static string GAME_RESTART = "game_restart";
		public static string GAME_ACHIEVEMENTS = "game_achievements";

		// GENERAL
		public static string APP_LAUNCH = "app_launch";
		public static string APP_END = "app_end";
		public static string APP_CRASH = "app_crash";

		public static string BUTTON_MORE_GAMES = "button_more_games";
		public static string BUTTON_RATE_APP = "button_rate_app";

		public static string RATE_US_BUTTON = "rate_us_button";

		// INAPPS

		public static string INAPP_TRANSACTION = "inapp_transaction";
		public static string INAPP_ITEM = "inapp_item";
		public static string INAPP_FAILED = "inapp_failed";
		public static string INAPP_RESTORE_FAILED = "inapp_restore_failed";
		public static string INAPP_RESTORE_SUCCESS = "inapp_restore_success";

		// ANALYTICS
		public static string START_ANALYTICS = "start_analytics";
		public static string USER_DEVICE = "user_device";
		// VIDEO SPONSORS
		public static string AD_PROVIDER_ERROR = "ad_provider_error";
		public static string AD_CONFIGURATION_ERROR = "ad_configuration_error";
		public static string NO_MORE_ADS = "no_more_ads";
		public static string REWARDED_VIDEOS_TIMEOUT = "rewarded_videos_timeout";
		public static string REWARDED_VIDEOS_COMPLETED = "rewarded_videos_completed";

		/// <summary>
		/// Sent with the operating system string as soon as the device specs manager wakes.
		/// </summary>
		public static string OS_VERSION = "os_version";
		public static string FPS = "fps";
		public static string DEVICE_SPECS = "device_specs";

		public static string BOOT_STARTED = "boot_started";
		public static string BOOT_DONE = "boot_done";

		public static string ASSETBUNDLE_DOWNLOADED = "assetbundle_downloaded";
		public static string ASSETBUNDLE_ERROR = "assetbundle_error";

		/// <summary>
		/// Unlike the other keys, this value keeps mixed case, so any exact key comparison must use
		/// it as written.
		/// </summary>
		public static string IOS_VERSION = "iOS_version";


		/// <summary>
		/// The values of these three keys carry an on_app prefix that their field names leave out.
		/// </summary>
		public static string ON_QUIT = "on_app_quit";
		public static string ON_PAUSE = "on_app_pause";
		public static string ON_FOCUS = "on_app_focus";
	}
}
