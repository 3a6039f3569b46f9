/*
 * The online, platform and ad services of the common scene, each on a child of its root after the
 * Analytics object (their Initialize logs events): the game-server client (network state, requests,
 * user, leaderboard), geolocation, the A/B segment, the device specs, the Play Games sign-in with
 * its achievements and leaderboards data, and the ad controller with its pacing.
 */
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.Common.HttpClient;

namespace Zalvevex.Scenes
{
	public static class OnlineServices
	{
		public static void Build(GameObject root)
		{
			var network = SceneBuilder.Child(root, "Network");
			network.AddComponent<NetworkManager>();
			network.AddComponent<RequestRunner>();
			network.AddComponent<UserManager>();
			network.AddComponent<SocialService>();

			SceneBuilder.Child(root, "Geolocation").AddComponent<Geolocation>();
			SceneBuilder.Child(root, "Segment").AddComponent<SegmentManager>();
			SceneBuilder.Child(root, "DeviceSpecs").AddComponent<DeviceSpecsManager>();

			var gameCenterObject = SceneBuilder.Child(root, "GameCenter");
			var gameCenter = gameCenterObject.AddComponent<GameCenterManager>();
			gameCenter.achievementConfig = Load<AchievementConfig>("Config/Achievements");
			gameCenter.leaderboardConfig = Load<LeaderboardConfig>("Config/Leaderboards");
			gameCenter.androidGameCenterManager = gameCenterObject.AddComponent<AndroidGameCenterManager>();
			gameCenter.iOSGameCenterManager = gameCenterObject.AddComponent<IOSGameCenterManager>();
			gameCenter.loggerGameCenterManager = gameCenterObject.AddComponent<LoggerGameCenterManager>();
			gameCenterObject.AddComponent<GameCenterInit>();

			var ads = SceneBuilder.Child(root, "Ads");
			var adController = ads.AddComponent<AdController>();
			adController.cachingScheduler = ads.AddComponent<Scheduler>();
			SceneBuilder.Child(ads, "Appodeal").AddComponent<AppodealProvider>().providerId = "appodeal";
			ads.AddComponent<AdvertisingParameters>();
			ads.AddComponent<AdvertisingFlowController>();
			ads.AddComponent<AdvertisingParametersDownloader>();
		}

		private static T Load<T>(string path) where T : ScriptableObject
		{
			var config = ScriptableObject.CreateInstance<T>();
			JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(path).text, config);
			return config;
		}
	}
}
