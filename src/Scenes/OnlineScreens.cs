/*
 * The online screens of the UI canvas: the highscores panel (server leaderboard with the slider of
 * the player's place), the set-username panel, the main menu's online buttons (highscores, Play
 * Games achievements and leaderboards, cross-promotion, the remote display), the settings' online
 * buttons (username, cloud sync, Play Games), the achievements tracker, the remote config, and the
 * remote input and display client over NetworkLink. The online buttons sit in the main menu and
 * in the settings; the game-over screen's own "TopPlayersButton" is shown whenever "GameOver"
 * opens.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.Common.HttpClient;
using Zalvevex.DolphyDash;
using Zalvevex.GUI;
using Zalvevex.UI;

namespace Zalvevex.Scenes
{
	/// <summary>
	/// Builds the online objects and screens onto a panel hierarchy that already exists. Build is
	/// the only public entry, and the private methods are the helpers it calls, each returning the
	/// component or object the caller wires next.
	/// </summary>
	public static class OnlineScreens
	{
		public static void Build(GameObject root, PanelManager panels)
		{
			// The panels are looked up by child name, so MainMenu, Settings and GameOver must
			// already sit under the PanelManager. If one is missing, Find returns null and the
			// GetComponent call in the helper throws a NullReferenceException.
			var mainMenu = Find(panels, "MainMenu");
			var settings = Find(panels, "Settings");
			var gameOver = Find(panels, "GameOver");

			var online = SceneBuilder.Child(root, "Online");
			online.AddComponent<AchievementManager>();
			var promoConfig = ScriptableObject.CreateInstance<CrossPromoConfig>();
			SceneBuilder.Set(online.AddComponent<ConfigDownloaderBase>(), "_config", promoConfig);

			// The remote link gets a child of its own under the root, holding its identity, link
			// and connection manager components, apart from the Online object.
			var link = SceneBuilder.Child(root, "NetworkLink");
			link.AddComponent<NetworkIdentity>();
			link.AddComponent<NetworkLink>();
			link.AddComponent<NetworkConnectionManager>();

			var highscores = SceneBuilder.Panel<HighscoresPanel>(panels.gameObject, "Highscores");
			SceneBuilder.Set(highscores, "_list", HighscoreList(highscores.gameObject));
			// The back button calls mainMenu.Open rather than popping the highscores panel. The
			// added HardwareButton component sits on that same back button.
			SceneBuilder.Button(highscores.gameObject, "HighscoresBackButton", "Back", mainMenu.Open).gameObject.AddComponent<HardwareButton>();

			var setUsername = SetUsernamePanel(panels.gameObject, mainMenu, settings);

			var menuView = mainMenu.gameObject;
			// OpenHighscoresButton takes the highscores panel through a field named "shopPanel".
			// The name stays as the component declares it.
			var openHighscores = SceneBuilder.Button(menuView, "HighscoresButton", "Highscores").gameObject.AddComponent<OpenHighscoresButton>();
			SceneBuilder.Set(openHighscores, "shopPanel", highscores);
			GameCenterButtons(menuView, "");
			var promo = online.AddComponent<CrossPromoConfigManager>();
			// The lambda reads promoConfig.GameUrl when the button is clicked, not when it is
			// built. A URL the downloader stores later is therefore the one that opens.
			var promoButton = SceneBuilder.Button(menuView, "CrossPromoButton", "More games", () => Application.OpenURL(promoConfig.GameUrl));
			// The manager's "CrossPromoButton" field gets the button's GameObject. That same
			// object carries OnlineCrossPromoButton, which sets its sprite each time it is
			// enabled.
			SceneBuilder.Set(promo, "CrossPromoButton", promoButton.gameObject.AddComponent<OnlineCrossPromoButton>().gameObject);
			SceneBuilder.Set(promo, "CrossPromoConfig", promoConfig);
			// RemoteClient returns its canvas object inactive. This button's SetActive(true) is
			// the way this builder shows it.
			var remote = RemoteClient(root);
			SceneBuilder.Button(menuView, "RemoteClientButton", "Remote display", () => remote.SetActive(true));

			var settingsView = settings.gameObject;
			SceneBuilder.Button(settingsView, "SetUsernameButton", "Username", () =>
			{
				setUsername.OpenedFromSettings = true;
				setUsername.Push();
			});
			var sync = SceneBuilder.Button(settingsView, "SyncButton");
			sync.gameObject.AddComponent<LongPressHandler>();
			// The label's text is "SyncDevice" with textMeshPro set on its LocalizeLabel.
			// SyncDeviceButton gets that LocalizeLabel as "_label", and a LongPressHandler sits on
			// the same button.
			var syncLabel = SceneBuilder.Text(sync.gameObject, "Label", "SyncDevice").gameObject.AddComponent<LocalizeLabel>();
			syncLabel.textMeshPro = true;
			SceneBuilder.Set(sync.gameObject.AddComponent<SyncDeviceButton>(), "_label", syncLabel);
			GameCenterButtons(settingsView, "Settings");

			// transform.Find only searches direct children of GameOver. A missing
			// "TopPlayersButton" makes .gameObject throw here, while the scene is being built.
			var topPlayersButton = gameOver.transform.Find("TopPlayersButton").gameObject;
			// The handler runs on every Opened event, so the button is active again each time
			// GameOver opens, whatever hid it before.
			gameOver.Opened += () => topPlayersButton.SetActive(true);
		}

		private static Panel Find(PanelManager panels, string name)
		{
			return panels.transform.Find(name).GetComponent<Panel>();
		}

		/// <summary>
		/// The prefix goes in front of every object name the method creates. The same builder can
		/// then run once for the main menu and once for the settings without the names clashing.
		/// </summary>
		private static void GameCenterButtons(GameObject parent, string prefix)
		{
			// The achievements and leaderboards buttons are children of the GameCenterButton
			// object and call its methods directly.
			var gameCenter = SceneBuilder.UI(parent, prefix + "GameCenterButtons").AddComponent<GameCenterButton>();
			SceneBuilder.Button(gameCenter.gameObject, prefix + "AchievementsButton", "Achievements", gameCenter.OpenAchivements);
			SceneBuilder.Button(gameCenter.gameObject, prefix + "LeaderboardsButton", "Leaderboards", gameCenter.OpenLeaderboards);
		}

		private static ServerHighscoreList HighscoreList(GameObject parent)
		{
			// ServerHighscoreList sits on "HighscoresList". Its rows live in "HighscoresRows"
			// inside "HighscoresViewport", and both RectTransforms are handed to the list.
			var view = SceneBuilder.UI(parent, "HighscoresList");
			var list = view.AddComponent<ServerHighscoreList>();
			var viewport = SceneBuilder.UI(view, "HighscoresViewport");
			SceneBuilder.Set(list, "_viewport", viewport.GetComponent<RectTransform>());
			SceneBuilder.Set(list, "_content", SceneBuilder.UI(viewport, "HighscoresRows").GetComponent<RectTransform>());
			SceneBuilder.Set(list, "_rowPrefab", HighscoreRowPrefab());
			// The list is given a viewport, a content rect, a row prefab and a count of 5 visible
			// rows.
			SceneBuilder.Set(list, "_visibleRows", 5);

			// The connection indicator is a child of the list view and is handed to the list as
			// "_noInternet".
			var noInternet = SceneBuilder.UI(view, "HighscoresConnection").AddComponent<ConnectionErrorIndicator>();
			// With OnlyImage set to false, the indicator also gets separate "No internet" and
			// "Server error" label objects.
			noInternet.OnlyImage = false;
			SceneBuilder.Set(noInternet, "NoInternetLabel", SceneBuilder.Text(noInternet.gameObject, "NoInternet", "No internet").gameObject);
			SceneBuilder.Set(noInternet, "ServerErrorLabel", SceneBuilder.Text(noInternet.gameObject, "ServerError", "Server error").gameObject);
			SceneBuilder.Set(list, "_noInternet", noInternet);
			SceneBuilder.Set(list, "_loadingIndicator", SceneBuilder.Image(view, "HighscoresLoading").gameObject.AddComponent<LoadingIndicator>());

			// "HighscoresMe" groups the player's own place, name and score texts, kept apart from
			// the rows built from the prefab.
			var me = SceneBuilder.UI(view, "HighscoresMe");
			SceneBuilder.Set(list, "_place", SceneBuilder.Text(me, "MyPlace"));
			SceneBuilder.Set(list, "_nick", SceneBuilder.Text(me, "MyName"));
			SceneBuilder.Set(list, "_score", SceneBuilder.Text(me, "MyScore"));
			SceneBuilder.Set(list, "_topBar", SceneBuilder.Image(view, "HighscoresTopBar").gameObject);
			SceneBuilder.Set(list, "_botBar", SceneBuilder.Image(view, "HighscoresBotBar").gameObject);

			// The slider gets only a handle image as its handleRect. HighscoresSlider is added on
			// the same object as the Slider.
			var slider = SceneBuilder.UI(view, "HighscoresSlider").AddComponent<Slider>();
			slider.handleRect = SceneBuilder.Image(slider.gameObject, "Handle").GetComponent<RectTransform>();
			slider.gameObject.AddComponent<HighscoresSlider>();
			return list;
		}

		private static GameObject HighscoreRowPrefab()
		{
			// The row prefab is a RectTransform object whose HighscoreRow holds its place, name
			// and score texts.
			var prefab = PrefabAsset.Create("HighscoresRow");
			prefab.AddComponent<RectTransform>();
			var row = prefab.AddComponent<HighscoreRow>();
			SceneBuilder.Set(row, "_place", SceneBuilder.Text(prefab, "Place"));
			SceneBuilder.Set(row, "_name", SceneBuilder.Text(prefab, "Name"));
			SceneBuilder.Set(row, "_score", SceneBuilder.Text(prefab, "Score"));
			return prefab;
		}

		private static SetUsernamePanel SetUsernamePanel(GameObject parent, Panel mainMenu, Panel settings)
		{
			// The panel's own objects are the input field, a "At least 3 letters" error label, an
			// OK button, a back button and a loading image.
			var panel = SceneBuilder.Panel<SetUsernamePanel>(parent, "SetUsername");
			var view = panel.gameObject;
			var input = SceneBuilder.UI(view, "UsernameInput").AddComponent<TMP_InputField>();
			SceneBuilder.Set(panel, "_inputField", input);
			SceneBuilder.Set(panel, "_errorsLabel", SceneBuilder.Text(view, "UsernameTooShort", "At least 3 letters").gameObject);
			SceneBuilder.Set(panel, "_acceptButton", SceneBuilder.Button(view, "AcceptUsernameButton", "OK"));
			// Back calls panel.Pop, unlike the highscores back button, which opens the main menu.
			// It also carries a HardwareButton.
			var back = SceneBuilder.Button(view, "UsernameBackButton", "Back", panel.Pop);
			back.gameObject.AddComponent<HardwareButton>();
			SceneBuilder.Set(panel, "_backButton", back);
			// The loading image starts inactive.
			var loading = SceneBuilder.Image(view, "UsernameLoading").gameObject;
			loading.SetActive(false);
			SceneBuilder.Set(panel, "_loadingIndicator", loading.AddComponent<LoadingIndicator>());
			SceneBuilder.Set(panel, "_menuPanel", mainMenu);
			SceneBuilder.Set(panel, "_settingsPanel", settings);
			return panel;
		}

		/// <summary>
		/// The remote input and display client, on a canvas of its own, hidden until opened: the
		/// start screen, the run's values and the top scores that the server side sends.
		/// </summary>
		private static GameObject RemoteClient(GameObject root)
		{
			// The client gets a Canvas of its own and a PanelInputManager. The manager is given
			// the start text, the in-game panel, the highscores panel and the input button.
			var client = SceneBuilder.UI(root, "RemoteClient");
			// The object is made inactive before its components are added.
			client.SetActive(false);
			client.AddComponent<Canvas>();
			var manager = client.AddComponent<PanelInputManager>();

			// Only the start text is left active. The in-game and highscores panels below are
			// switched off once they are built.
			var start = SceneBuilder.Text(client, "RemoteStart", "Waiting for the game").gameObject;
			SceneBuilder.Set(manager, "_panelStartGame", start);

			// The placeholder texts are "0M", "0.0M" and "100%".
			var ingame = SceneBuilder.UI(client, "RemoteIngame").AddComponent<PanelIngame>();
			SceneBuilder.Set(ingame, "_scoreValue", SceneBuilder.Text(ingame.gameObject, "RemoteScore", "0M"));
			SceneBuilder.Set(ingame, "_jumpValue", SceneBuilder.Text(ingame.gameObject, "RemoteJump", "0.0M"));
			SceneBuilder.Set(ingame, "_energyValue", SceneBuilder.Text(ingame.gameObject, "RemoteEnergy", "100%"));
			ingame.gameObject.SetActive(false);
			SceneBuilder.Set(manager, "_panelIngame", ingame);

			// The highscores panel holds two lists built the same way, one for score and one for
			// jump.
			var highscores = SceneBuilder.UI(client, "RemoteHighscores").AddComponent<PanelHighscores>();
			SceneBuilder.Set(highscores, "_scoreHighscores", RemoteList(highscores.gameObject, "ScoreHighscores"));
			SceneBuilder.Set(highscores, "_jumpHighscores", RemoteList(highscores.gameObject, "JumpHighscores"));
			highscores.gameObject.SetActive(false);
			SceneBuilder.Set(manager, "_panelHighscores", highscores);

			// The "Tap" button is the client's "_inputArea".
			SceneBuilder.Set(manager, "_inputArea", SceneBuilder.Button(client, "RemoteInputButton", "Tap"));
			return client;
		}

		private static HighscoreList RemoteList(GameObject parent, string name)
		{
			var list = SceneBuilder.UI(parent, name).AddComponent<HighscoreList>();
			// Each list gets four rows. Three go into the "_highscoreN" fields and one into
			// "_playerScore", each with an order text, a value text and a background.
			foreach (var field in new[] { "_highscore1", "_highscore2", "_highscore3", "_playerScore" })
			{
				// Substring(1) drops the leading underscore from the field name. For name
				// "ScoreHighscores" and field "_highscore1", the row is called
				// "ScoreHighscoreshighscore1".
				var row = SceneBuilder.UI(list.gameObject, name + field.Substring(1)).AddComponent<Highscore>();
				SceneBuilder.Set(row, "_order", SceneBuilder.Text(row.gameObject, "Order"));
				SceneBuilder.Set(row, "_value", SceneBuilder.Text(row.gameObject, "Value"));
				SceneBuilder.Set(row, "_background", SceneBuilder.Image(row.gameObject, "Background").gameObject);
				SceneBuilder.Set(list, field, row);
			}
			return list;
		}
	}
}
