/*
 * The menus and the run's screens of the UI canvas: the main menu (the start panel) with its tips,
 * the settings, the booster screen (its back button returns to the main menu), the in-run panel
 * with the pause screen, the continue offer and the game-over screen, the ContinueManager that
 * links the death flow to them, and the modal window's prefab. Screens without
 * a class of their own are plain Panels whose buttons call the existing Open/Push/Pop and
 * GameMaster steps; back buttons carry a HardwareButton, so Escape presses them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;
using Zalvevex.GUI;

namespace Zalvevex.Scenes
{
	public static class MenuScreens
	{
		/// <summary>
		/// Creates all seven panels first and fills them afterwards, because later steps need
		/// panels that were built earlier: the pause panel needs the game-over panel, and the
		/// continue manager needs both the continue and game-over panels.
		/// </summary>
		public static void Build(GameObject root, PanelManager panels)
		{
			var parent = panels.gameObject;
			var mainMenu = SceneBuilder.Panel<Panel>(parent, "MainMenu");
			var settings = SceneBuilder.Panel<Panel>(parent, "Settings");
			var boosterScreen = SceneBuilder.Panel<Panel>(parent, "BoosterScreen");
			var ingame = SceneBuilder.Panel<Panel>(parent, "Ingame");
			var pause = SceneBuilder.Panel<PausePanel>(parent, "Pause");
			var continueScreen = SceneBuilder.Panel<Panel>(parent, "ContinueScreen");
			var gameOver = SceneBuilder.Panel<GameOverPanel>(parent, "GameOver");
			SceneBuilder.Set(panels, "_startPanel", mainMenu);

			// One action serves both ways into a run, the main menu's Play button and the
			// game-over screen's Play again button (passed to BuildGameOver below). GameMaster is
			// told first, and then the booster screen opens.
			UnityAction openBoosterScreen = () =>
			{
				Manager<GameMaster>.Instance.OpenBoosterScreen();
				boosterScreen.Open();
			};

			// Only this button's label goes through Label, so its text "play" is a localization
			// code; the settings button keeps the plain text it is given.
			Label(SceneBuilder.Button(mainMenu.gameObject, "PlayButton", "play", openBoosterScreen));
			SceneBuilder.Button(mainMenu.gameObject, "SettingsButton", "Settings", settings.Push);
			BuildTips(mainMenu.gameObject);
			BuildSettings(settings, mainMenu);

			// Starting a run tells GameMaster to start and then opens the in-run panel.
			SceneBuilder.Button(boosterScreen.gameObject, "StartRunButton", "Play", () =>
			{
				Manager<GameMaster>.Instance.StartGame();
				ingame.Open();
			});
			BuildBoosterInfo(boosterScreen.gameObject);
			SceneBuilder.Button(boosterScreen.gameObject, "BoosterBackButton", "Back", mainMenu.Open).gameObject.AddComponent<HardwareButton>();

			BuildIngame(ingame, pause);
			BuildPause(pause, gameOver);

			// The ContinueManager lives on its own child of the scene root, outside the panels,
			// and both continue-screen buttons call its methods.
			var continueManager = SceneBuilder.Child(root, "ContinueManager").AddComponent<ContinueManager>();
			SceneBuilder.Set(continueManager, "_continuePanel", continueScreen);
			SceneBuilder.Set(continueManager, "_gameOverPanel", gameOver);
			SceneBuilder.Button(continueScreen.gameObject, "WatchVideoButton", "Watch video", continueManager.WatchVideo);
			SceneBuilder.Button(continueScreen.gameObject, "NoThanksButton", "No thanks", continueManager.Refuse)
				.gameObject.AddComponent<HardwareButton>();

			// Play again gets the same action as the main menu's Play, so it also leads through
			// the booster screen.
			BuildGameOver(gameOver, openBoosterScreen);
			// The modal window prefab is registered under ModalManager.PrefabPath, so a lookup by
			// that path finds the window built below.
			Resources.Register(ModalManager.PrefabPath, ModalWindowPrefab());
		}

		/// <summary>
		/// The modal window that ModalManager makes over the current panels (alerts, confirmations).
		/// </summary>
		private static GameObject ModalWindowPrefab()
		{
			var prefab = PrefabAsset.Create("ModalWindow");
			prefab.AddComponent<RectTransform>();
			var window = prefab.AddComponent<ModalWindow>();
			// The header, the content and both kinds of button are children of the frame image,
			// and the window gets the frame's RectTransform as _frame.
			var frame = SceneBuilder.Image(prefab, "ModalFrame").gameObject;
			SceneBuilder.Set(window, "_frame", frame.GetComponent<RectTransform>());
			SceneBuilder.Set(window, "_header", SceneBuilder.Text(frame, "ModalHeader"));
			SceneBuilder.Set(window, "_content", SceneBuilder.Text(frame, "ModalContent"));
			SceneBuilder.Set(window, "_closeButton", SceneBuilder.Button(frame, "ModalCloseButton", "X"));
			// The button template is built with an empty label, unlike the close button's fixed X.
			SceneBuilder.Set(window, "_buttonTemplate", SceneBuilder.Button(frame, "ModalButton", ""));
			return prefab;
		}

		/// <summary>
		/// A button's label that follows the language: its text is the localization code.
		/// </summary>
		private static void Label(Button button)
		{
			// Transform.Find returns null when the button has no child named Label, and reading
			// gameObject then throws; DoubleButton relies on the same child.
			var label = button.transform.Find("Label").gameObject.AddComponent<LocalizeLabel>();
			// The flag marks the label as TextMeshPro text, matching the TextMeshProUGUI that
			// DoubleButton reads from the same Label child.
			label.textMeshPro = true;
		}

		/// <summary>
		/// A reward's Double button: its label is set in the current language each time it shows.
		/// </summary>
		internal static Button DoubleButton(GameObject parent, string name)
		{
			var button = SceneBuilder.Button(parent, name, "Double");
			// MultipleAwardButton gets the button's own TextMeshProUGUI label, the text that
			// starts as Double.
			SceneBuilder.Set(button.gameObject.AddComponent<MultipleAwardButton>(), "_label", button.transform.Find("Label").GetComponent<TextMeshProUGUI>());
			return button;
		}

		private static void BuildTips(GameObject mainMenu)
		{
			var tipPanel = SceneBuilder.UI(mainMenu, "TipPanel");
			var info = tipPanel.AddComponent<InfoPanel>();
			info.dolphinInfoText = SceneBuilder.Text(tipPanel, "TipText");
			// The tip text gets a new, empty TMP_FontAsset, created at run time and named Default.
			info.dolphinInfoText.font = ScriptableObject.CreateInstance<TMP_FontAsset>();
			info.dolphinInfoText.font.name = "Default";
			// The close button sits inside TipPanel, while the button that shows the tip sits on
			// the main menu beside it.
			SceneBuilder.Button(tipPanel, "CloseTipButton", "Close", info.HideTip);
			SceneBuilder.Button(mainMenu, "TipButton", "?", info.ShowTip);
		}

		// Back leads to the main menu, also after the set-username panel has reopened the settings alone.
		private static void BuildSettings(Panel settings, Panel mainMenu)
		{
			var view = settings.gameObject;
			// Each toggle gets its own binding component; LowPowerToggle, for one, reads the
			// stored setting in Awake and applies changes.
			SceneBuilder.Toggle(view, "SfxToggle").gameObject.AddComponent<SfxToggle>();
			SceneBuilder.Toggle(view, "MusicToggle").gameObject.AddComponent<MusicToggle>();
			SceneBuilder.Toggle(view, "LowPowerToggle").gameObject.AddComponent<LowPowerToggle>();
			LanguageButton(view, "EnglishButton", LocalizationManager.Language.English);
			LanguageButton(view, "PolishButton", LocalizationManager.Language.Polish);
			SceneBuilder.Button(view, "SettingsBackButton", "Back", mainMenu.Open).gameObject.AddComponent<HardwareButton>();
		}

		private static void LanguageButton(GameObject parent, string name, LocalizationManager.Language language)
		{
			// The button's text is the enum name, so Language.Polish gives "Polish".
			var button = SceneBuilder.Button(parent, name, language.ToString());
			var languageButton = button.gameObject.AddComponent<LanguageButton>();
			SceneBuilder.Set(languageButton, "_language", language);
			// An image child named Selected goes to LanguageButton as its _hover object.
			SceneBuilder.Set(languageButton, "_hover", SceneBuilder.Image(button.gameObject, "Selected").gameObject);
		}

		private static void BuildBoosterInfo(GameObject boosterScreen)
		{
			// The tip starts with the code tip1; LocalizeLabel shows the text for that code, and
			// TipLabel holds the five codes tip1 to tip5.
			var tip = SceneBuilder.Text(boosterScreen, "TipLabel", "tip1").gameObject;
			tip.AddComponent<LocalizeLabel>().textMeshPro = true;
			SceneBuilder.Set(tip.AddComponent<TipLabel>(), "_tipCodes", new List<string> { "tip1", "tip2", "tip3", "tip4", "tip5" });

			var button = SceneBuilder.Button(boosterScreen, "BoosterInfoButton", "i");
			var frame = SceneBuilder.Image(boosterScreen, "BoosterInfoFrame").gameObject;
			// The frame's text is the localization code of the head-start booster's description.
			SceneBuilder.Text(frame, "BoosterInfoText", "BoosterHeadStart_desc").gameObject.AddComponent<LocalizeLabel>().textMeshPro = true;
			// InfoButton goes on the button itself and gets both the button and the frame, which
			// is the button's sibling on the booster screen, not its child.
			var info = button.gameObject.AddComponent<InfoButton>();
			SceneBuilder.Set(info, "_button", button);
			SceneBuilder.Set(info, "_infoFrame", frame);
		}

		private static void BuildIngame(Panel ingame, PausePanel pause)
		{
			var view = ingame.gameObject;

			// A new LifeIcon template is created on each call, unlike the cached highscore row
			// below.
			var lifeIcon = PrefabAsset.Create("LifeIcon");
			lifeIcon.AddComponent<RectTransform>();
			lifeIcon.AddComponent<Image>();
			var lifes = SceneBuilder.UI(view, "Lifes").AddComponent<LifesPanel>();
			SceneBuilder.Set(lifes, "_lifeIconPrefab", lifeIcon);
			SceneBuilder.Set(lifes, "_lifesPanel", lifes.transform);

			var notification = SceneBuilder.UI(view, "Notification").AddComponent<NotificationLabel>();
			var label = SceneBuilder.UI(notification.gameObject, "NotificationLabel");
			SceneBuilder.Set(notification, "_labelGameObject", label);
			SceneBuilder.Set(notification, "_text", SceneBuilder.Text(label, "NotificationText"));
			SceneBuilder.Set(notification, "_textHighlighted", SceneBuilder.Text(label, "NotificationValue"));

			// The pause button is built on the in-run panel but stored on the pause panel as
			// _PauseButton, and pressing it calls pause.Push.
			SceneBuilder.Set(pause, "_PauseButton", SceneBuilder.Button(view, "PauseButton", "||", pause.Push));
		}

		private static void BuildPause(PausePanel pause, Panel gameOver)
		{
			var view = pause.gameObject;
			pause.PauseOnOpen = true;
			SceneBuilder.Set(pause, "_gameOverPanel", gameOver);
			SceneBuilder.Image(view, "PauseFrame").gameObject.AddComponent<PanelTween>();
			// Resume pops the pause panel; of the two buttons here, only Resume carries a
			// HardwareButton.
			SceneBuilder.Button(view, "ResumeButton", "Resume", pause.Pop).gameObject.AddComponent<HardwareButton>();
			SceneBuilder.Button(view, "QuitButton", "Quit", pause.ExitGame);
		}

		private static void BuildGameOver(GameOverPanel panel, UnityAction playAgain)
		{
			var view = panel.gameObject;
			var header = SceneBuilder.Text(view, "Header", "Game over");
			SceneBuilder.Set(panel, "_headerText", header.transform);
			SceneBuilder.Set(panel, "_highscoreHeaderRibbon", SceneBuilder.Image(view, "HighscoreRibbon"));
			SceneBuilder.Set(panel, "_highscoreHeaderText", SceneBuilder.Text(view, "HighscoreHeader", "New highscore!"));
			SceneBuilder.Set(panel, "_trumpetsSound", SceneBuilder.UI(view, "Trumpets").AddComponent<AudioSource>());
			// Eight trumpet images, named Trumpet1 to Trumpet8, sit at indexes 0 to 7 of the
			// array.
			var trumpets = new Transform[8];
			for (int i = 0; i < trumpets.Length; i++)
			{
				trumpets[i] = SceneBuilder.Image(view, "Trumpet" + (i + 1)).transform;
			}
			SceneBuilder.Set(panel, "_trumpets", trumpets);
			SceneBuilder.Set(panel, "_crab", SceneBuilder.Image(view, "Crab").transform);

			var scoreBox = SceneBuilder.UI(view, "ScoreBox");
			var score = SceneBuilder.UI(scoreBox, "Score");
			SceneBuilder.Set(panel, "_scoreBoxPanel", scoreBox);
			SceneBuilder.Set(panel, "_scorePanel", score);
			// Each ScoreLine call makes two texts under Score. Coins, for example, gives a text
			// CoinsLabel showing Coins, stored as _coinsLabel, and a text Coins stored as _coins.
			ScoreLine(panel, score, "Coins", "_coins", "_coinsLabel");
			ScoreLine(panel, score, "Level", "_level", "_levelLabel");
			ScoreLine(panel, score, "Distance", "_distance", "_distanceLabel");
			ScoreLine(panel, score, "Total", "_scoreCumulated", "_scoreCumulatedLabel");

			// The double-coins button, its particle object and its shine share the DoubleCoins
			// container, and the panel also gets that container as a whole.
			var doubleContainer = SceneBuilder.UI(score, "DoubleCoins");
			var doubleButton = DoubleButton(doubleContainer, "DoubleCoinsButton");
			doubleButton.gameObject.AddComponent<AttentionButton>();
			SceneBuilder.Set(panel, "_doublePointsButton", doubleButton);
			SceneBuilder.Set(panel, "_doublePointsButtonContainer", doubleContainer);
			SceneBuilder.Set(panel, "_doublePointsButtonParticle", SceneBuilder.UI(doubleContainer, "DoubleCoinsParticle"));
			SceneBuilder.Set(panel, "_doublePointsButtonShine", SceneBuilder.Image(doubleContainer, "DoubleCoinsShine").gameObject);

			var newHighscore = SceneBuilder.Text(scoreBox, "NewHighscore", "New highscore!").gameObject.AddComponent<NewHighscoreIndicator>();
			SceneBuilder.Set(newHighscore, "_labelBackground", SceneBuilder.Image(newHighscore.gameObject, "Background"));
			SceneBuilder.Set(panel, "_newHighscoreLabel", newHighscore);
			// There are two highscore lists, one in the score box and one in the top-players
			// panel. Their different names keep their children's names apart, and both use the one
			// cached row template.
			SceneBuilder.Set(panel, "_highscoresList", HighscoreList(scoreBox, "GameOverList"));

			var topPlayers = SceneBuilder.UI(view, "TopPlayers").AddComponent<GameOverHighscoresPanel>();
			SceneBuilder.Set(topPlayers, "_list", HighscoreList(topPlayers.gameObject, "TopPlayersList"));
			SceneBuilder.Set(panel, "_gameOverHighscoresPanel", topPlayers);

			// The top-players button is built without a click action in this call; the panel gets
			// the button itself as _topPlayersButton.
			var topPlayersButton = SceneBuilder.Button(view, "TopPlayersButton", "Top players");
			topPlayersButton.gameObject.AddComponent<HardwareButton>();
			SceneBuilder.Set(panel, "_topPlayersButton", topPlayersButton);
			var playButton = SceneBuilder.Button(view, "PlayAgainButton", "Play again", playAgain);
			playButton.gameObject.AddComponent<HardwareButton>();
			SceneBuilder.Set(panel, "_playButton", playButton);
			SceneBuilder.Set(panel, "_skipTweenButton", SceneBuilder.Button(view, "SkipButton", "Skip"));
		}

		private static void ScoreLine(GameOverPanel panel, GameObject parent, string name, string valueField, string labelField)
		{
			// The label field takes the text's transform and the value field the text component;
			// the value text is made without a starting string.
			SceneBuilder.Set(panel, labelField, SceneBuilder.Text(parent, name + "Label", name).transform);
			SceneBuilder.Set(panel, valueField, SceneBuilder.Text(parent, name));
		}

		private static ServerHighscoreList HighscoreList(GameObject parent, string name)
		{
			// Every child is named after the list, so GameOverList gives GameOverListRows,
			// GameOverListNoInternet, GameOverListLoading and so on.
			var view = SceneBuilder.UI(parent, name);
			var list = view.AddComponent<ServerHighscoreList>();
			var content = SceneBuilder.UI(view, name + "Rows");
			SceneBuilder.Set(list, "_content", content.GetComponent<RectTransform>());
			SceneBuilder.Set(list, "_rowPrefab", HighscoreRowPrefab());
			SceneBuilder.Set(list, "_visibleRows", 5);

			var noInternet = SceneBuilder.UI(view, name + "NoInternet").AddComponent<ConnectionErrorIndicator>();
			// The two error texts are set by the names NoInternetLabel and ServerErrorLabel, and
			// their objects are stored, not their text components.
			SceneBuilder.Set(noInternet, "NoInternetLabel", SceneBuilder.Text(noInternet.gameObject, "NoInternetText", "No internet").gameObject);
			SceneBuilder.Set(noInternet, "ServerErrorLabel", SceneBuilder.Text(noInternet.gameObject, "ServerErrorText", "Server error").gameObject);
			SceneBuilder.Set(list, "_noInternet", noInternet);
			SceneBuilder.Set(list, "_loadingIndicator", SceneBuilder.Image(view, name + "Loading").gameObject.AddComponent<LoadingIndicator>());

			// The Place, Score and Nick texts here are separate texts under the Me object, not
			// rows made from the template.
			var me = SceneBuilder.UI(view, name + "Me");
			SceneBuilder.Set(list, "_place", SceneBuilder.Text(me, "Place"));
			SceneBuilder.Set(list, "_score", SceneBuilder.Text(me, "Score"));
			SceneBuilder.Set(list, "_nick", SceneBuilder.Text(me, "Nick"));
			SceneBuilder.Set(list, "_topBar", SceneBuilder.Image(view, name + "TopBar").gameObject);
			SceneBuilder.Set(list, "_botBar", SceneBuilder.Image(view, name + "BotBar").gameObject);
			return list;
		}

		/// <summary>
		/// This is the one row template shared by every list, across all calls of Build, since the
		/// field is static.
		/// </summary>
		private static GameObject _highscoreRow;

		private static GameObject HighscoreRowPrefab()
		{
			// Unity's overloaded null check also counts a destroyed template as missing, so the
			// template is then rebuilt.
			if (_highscoreRow != null)
				return _highscoreRow;
			_highscoreRow = PrefabAsset.Create("HighscoreRow");
			_highscoreRow.AddComponent<RectTransform>();
			var row = _highscoreRow.AddComponent<HighscoreRow>();
			SceneBuilder.Set(row, "_place", SceneBuilder.Text(_highscoreRow, "Place"));
			SceneBuilder.Set(row, "_name", SceneBuilder.Text(_highscoreRow, "Name"));
			SceneBuilder.Set(row, "_score", SceneBuilder.Text(_highscoreRow, "Score"));
			return _highscoreRow;
		}
	}
}
