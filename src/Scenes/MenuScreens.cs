/*
 * The menus and the run's screens of the UI canvas: the main menu (the start panel), the settings,
 * the booster screen, the in-run panel with the pause screen, the continue offer and the game-over
 * screen, and the ContinueManager that links the death flow to them. Screens without a class of
 * their own are plain Panels whose buttons call the existing Open/Push/Pop and GameMaster steps.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public static class MenuScreens
	{
		public static void Build(GameObject root, PanelManager panels)
		{
			var parent = panels.gameObject;
			var mainMenu = SceneBuilder.Panel<Panel>(parent, "MainMenu");
			var boosterScreen = SceneBuilder.Panel<Panel>(parent, "BoosterScreen");
			var ingame = SceneBuilder.Panel<Panel>(parent, "Ingame");
			var continueScreen = SceneBuilder.Panel<Panel>(parent, "ContinueScreen");
			var gameOver = SceneBuilder.Panel<GameOverPanel>(parent, "GameOver");
			SceneBuilder.Set(panels, "_startPanel", mainMenu);

			SceneBuilder.Button(mainMenu.gameObject, "PlayButton", "Play", () =>
			{
				Manager<GameMaster>.Instance.OpenBoosterScreen();
				boosterScreen.Open();
			});

			SceneBuilder.Button(boosterScreen.gameObject, "StartRunButton", "Play", () =>
			{
				Manager<GameMaster>.Instance.StartGame();
				ingame.Open();
			});

			BuildIngame(ingame);

			var continueManager = SceneBuilder.Child(root, "ContinueManager").AddComponent<ContinueManager>();
			SceneBuilder.Set(continueManager, "_continuePanel", continueScreen);
			SceneBuilder.Set(continueManager, "_gameOverPanel", gameOver);
			SceneBuilder.Button(continueScreen.gameObject, "WatchVideoButton", "Watch video", continueManager.WatchVideo);
			SceneBuilder.Button(continueScreen.gameObject, "NoThanksButton", "No thanks", continueManager.Refuse);

			BuildGameOver(gameOver, () =>
			{
				Manager<GameMaster>.Instance.OpenBoosterScreen();
				boosterScreen.Open();
			});
		}

		private static void BuildIngame(Panel ingame)
		{
			var view = ingame.gameObject.AddComponent<PanelIngame>();
			SceneBuilder.Set(view, "_scoreValue", SceneBuilder.Text(ingame.gameObject, "Score", "0M"));
			SceneBuilder.Set(view, "_jumpValue", SceneBuilder.Text(ingame.gameObject, "HighJump", "0.0M"));
			SceneBuilder.Set(view, "_energyValue", SceneBuilder.Text(ingame.gameObject, "Energy", "0%"));
		}

		private static void BuildGameOver(GameOverPanel panel, UnityEngine.Events.UnityAction playAgain)
		{
			var view = panel.gameObject;
			var playButton = SceneBuilder.Button(view, "PlayAgainButton", "Play again", playAgain);
			playButton.gameObject.AddComponent<HardwareButton>();
			SceneBuilder.Set(panel, "_playButton", playButton);
		}
	}
}
