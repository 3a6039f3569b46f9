/*
 * The progression screens of the UI canvas: in the main menu the wallet labels and the buttons that
 * push the quests, wheel of fortune, skin shop and level-rewards screens over it; the booster
 * screen's equip choices; the level-up rewards screen; in the game-over screen the wallet labels
 * that the coins fly to and the quests summary it opens; the menu's dolphin preview; and the
 * progression services (quests, wheel, rewards, booster store, notifications).
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	/// <summary>
	/// Builds the progression services and screens onto the UI canvas. Build is the entry point,
	/// and the helpers return the panel or component the caller wires next.
	/// </summary>
	public static class ProgressionScreens
	{
		public static void Build(GameObject root, PanelManager panels)
		{
			// The services are built before any screen is looked up or created.
			BuildManagers();
			var parent = panels.gameObject;
			// The MainMenu, BoosterScreen and a GameOverPanel must already exist under the panels.
			// A missing MainMenu or BoosterScreen makes transform.Find return null, and the
			// following call throws.
			var menu = parent.transform.Find("MainMenu").GetComponent<Panel>();
			var menuView = menu.gameObject;
			Wallet(menuView);

			var quests = BuildQuests(parent);
			// Each menu button goes through PushOnce, so tapping while the screen is already
			// active pushes nothing.
			SceneBuilder.Button(menuView, "QuestsButton", "Quests", () => PushOnce(quests));
			var wheel = BuildWheel(parent);
			BuildWheelButton(menuView, wheel);
			var shop = BuildShop(parent);
			SceneBuilder.Button(menuView, "ShopButton", "Skins", () => PushOnce(shop));
			var levelRewards = BuildLevelRewards(parent);
			SceneBuilder.Button(menuView, "LevelRewardsButton", "Levels", () => PushOnce(levelRewards));
			// Every booster row is added as a child of the existing BoosterScreen object.
			BuildBoosterChoices(parent.transform.Find("BoosterScreen").gameObject);

			// The true argument lets GetComponentInChildren find the panel even while it is
			// inactive.
			var gameOver = parent.GetComponentInChildren<GameOverPanel>(true);
			// The summary receives the level-up rewards panel and the coins label from the
			// game-over wallet. That label is the Transform that Wallet returns for soft currency.
			var summary = BuildSummary(gameOver.gameObject, BuildLevelUpRewards(parent), Wallet(gameOver.gameObject));
			SceneBuilder.Set(gameOver, "_questsPanel", summary);
			// The dolphin preview goes under the root, outside the panels, and is tied to the menu
			// panel.
			BuildDolphinPreview(root, menu);
		}

		// The progression services, each on its own object; they read the config, skins and tutorial
		// of the gameplay scene, so they wake after it and before the screens.
		private static void BuildManagers()
		{
			// All six services sit under one "Progression" root, each on a child named after it.
			var managers = SceneBuilder.Root("Progression");
			SceneBuilder.Child(managers, "NotificationManager").AddComponent<NotificationManager>();
			SceneBuilder.Child(managers, "WheelOfFortuneManager").AddComponent<WheelOfFortuneManager>();
			SceneBuilder.Child(managers, "BoosterStore").AddComponent<BoosterStore>();
			SceneBuilder.Child(managers, "RewardManager").AddComponent<RewardManager>();
			SceneBuilder.Child(managers, "DolphyInAppHandler").AddComponent<DolphyInAppHandler>();
			SceneBuilder.Child(managers, "QuestManager").AddComponent<DolphyDashQuestManager>();
			// Activate comes only after every child has its component.
			SceneBuilder.Activate(managers);
		}

		private static void PushOnce(Panel panel)
		{
			// activeSelf is true while the panel object is active. A second tap on the same menu
			// button then does nothing instead of pushing the panel a second time.
			if (!panel.gameObject.activeSelf)
				panel.Push();
		}

		private static void CloseButton(Panel panel, string name)
		{
			// Each screen's close button pops its own panel and carries a HardwareButton.
			SceneBuilder.Button(panel.gameObject, name, "Close", panel.Pop).gameObject.AddComponent<HardwareButton>();
		}

		/// <summary>
		/// The coins and gems the player owns; returns the coins label, where the coins fly to.
		/// </summary>
		private static Transform Wallet(GameObject parent)
		{
			// Soft currency is built first and is the label returned. The hard-currency label is
			// created only for display.
			var soft = WalletLabel(parent, "SoftCurrency", AnalyticsManager.CurrencyType.Soft);
			WalletLabel(parent, "HardCurrency", AnalyticsManager.CurrencyType.Premium);
			return soft;
		}

		/// <summary>
		/// Each label is a UI object with an "Image" child, a "Value" text that starts at "0", and
		/// a CurrencyLabel set to the given currency type.
		/// </summary>
		private static Transform WalletLabel(GameObject parent, string name, AnalyticsManager.CurrencyType type)
		{
			var view = SceneBuilder.UI(parent, name);
			SceneBuilder.Image(view, "Image");
			SceneBuilder.Text(view, "Value", "0");
			SceneBuilder.Set(view.AddComponent<CurrencyLabel>(), "currencyType", type);
			return view.transform;
		}

		private static Counter CounterView(GameObject parent, string name)
		{
			var view = SceneBuilder.UI(parent, name);
			// Set returns the component it was given, so the Counter itself comes back, with its
			// "Time" text already wired as "_text".
			return SceneBuilder.Set(view.AddComponent<Counter>(), "_text", SceneBuilder.Text(view, "Time"));
		}

		private static GameObject Prefab(string name)
		{
			// Each prefab here gets a RectTransform, so it can be placed inside UI layouts.
			var prefab = PrefabAsset.Create(name);
			prefab.AddComponent<RectTransform>();
			return prefab;
		}

		private static Image Filled(GameObject parent, string name)
		{
			var image = SceneBuilder.Image(parent, name);
			// The Filled type lets the image's fill amount act as a bar. The quest row uses it as
			// its progress bar.
			image.type = Image.Type.Filled;
			return image;
		}

		// Quests: the list of active quests, the counter to the next one with its video offers.
		private static Panel BuildQuests(GameObject parent)
		{
			// The screen is a plain Panel. QuestsPanel is added to the same object and receives
			// the counter and the empty-list label.
			var panel = SceneBuilder.Panel<Panel>(parent, "QuestsScreen");
			var view = panel.gameObject;
			var questsPanel = view.AddComponent<QuestsPanel>();

			// The counter panel is given the "Next quest" header, a timer, an "or" text and an ad
			// panel. The ad panel holds a button with a video icon and a close icon, plus a swap
			// text.
			var counter = SceneBuilder.UI(view, "QuestsCounter").AddComponent<QuestsCounterPanel>();
			var counterView = counter.gameObject;
			SceneBuilder.Set(counter, "_header", SceneBuilder.Text(counterView, "NextQuestHeader", "Next quest"));
			SceneBuilder.Set(counter, "_timerPanel", CounterView(counterView, "NextQuestTimer").gameObject);
			SceneBuilder.Set(counter, "_textOr", SceneBuilder.Text(counterView, "OrText", "or").gameObject);
			var adPanel = SceneBuilder.UI(counterView, "QuestAdPanel");
			var adButton = SceneBuilder.Button(adPanel, "QuestAdButton");
			SceneBuilder.Set(counter, "_adPanel", adPanel);
			SceneBuilder.Set(counter, "_adButton", adButton);
			SceneBuilder.Set(counter, "_videoImage", SceneBuilder.Image(adButton.gameObject, "VideoIcon").gameObject);
			SceneBuilder.Set(counter, "_closeImage", SceneBuilder.Image(adButton.gameObject, "CloseIcon").gameObject);
			SceneBuilder.Set(counter, "_textSwap", SceneBuilder.Text(adPanel, "SwapText"));
			SceneBuilder.Set(questsPanel, "_counterPanel", counter);

			// QuestList clones the row prefab into the "Content" child. "NoQuests" is given to
			// QuestsPanel as "_noquestspanel".
			var list = SceneBuilder.UI(view, "QuestList").AddComponent<QuestList>();
			SceneBuilder.Set(list, "_content", SceneBuilder.UI(list.gameObject, "Content").transform);
			SceneBuilder.Set(list, "_elementPrefab", QuestRowPrefab());
			SceneBuilder.Set(questsPanel, "_noquestspanel", SceneBuilder.Text(view, "NoQuests", "No quests").gameObject);
			CloseButton(panel, "QuestsCloseButton");
			return panel;
		}

		private static GameObject QuestRowPrefab()
		{
			// The row prefab carries a QuestUIElement, whose description, progress label, filled
			// progress bar, reward, "new" label and swap button are set directly on it.
			var row = Prefab("QuestRow");
			var element = row.AddComponent<QuestUIElement>();
			element.Description = SceneBuilder.Text(row, "Description");
			element.ProgressLabel = SceneBuilder.Text(row, "Progress");
			element.ProgressSlider = Filled(row, "ProgressBar");
			element.RewardAmount = SceneBuilder.Text(row, "Reward");
			element.NewLabel = SceneBuilder.UI(row, "NewLabel");
			SceneBuilder.Text(element.NewLabel, "Text");
			element.SwapQuestButton = SceneBuilder.Button(row, "SwapQuestButton", "Swap");
			// ProgressionQuestRow receives the remove button. At Start it puts "QuestN" in front
			// of the child buttons' names, so "RemoveQuestButton" in the second active row becomes
			// "Quest2RemoveQuestButton".
			SceneBuilder.Set(row.AddComponent<ProgressionQuestRow>(), "_removeButton", SceneBuilder.Button(row, "RemoveQuestButton", "Remove"));
			return row;
		}

		// The summary of the quests completed in a run, which the game-over screen opens.
		private static QuestsSummaryPanel BuildSummary(GameObject gameOver, LevelUpRewardPanel levelUp, Transform coinsLabel)
		{
			// The summary is a child object of the game-over view, not a Panel, and stays inactive
			// until something activates it.
			var view = SceneBuilder.UI(gameOver, "QuestsSummary");
			view.SetActive(false);
			var summary = view.AddComponent<QuestsSummaryPanel>();
			// Completed quests are cloned into "CompletedQuests" from the element prefab built
			// below.
			SceneBuilder.Set(summary, "_questsContainer", SceneBuilder.UI(view, "CompletedQuests").transform);
			SceneBuilder.Set(summary, "_levelPanel", BuildLevelPanel(view));
			SceneBuilder.Set(summary, "_coinsLabel", coinsLabel);
			SceneBuilder.Set(summary, "_levelUpRewards", levelUp);
			SceneBuilder.Set(summary, "_nextButton", SceneBuilder.Button(view, "QuestsNextButton", "Next"));
			// The summary has two buttons of its own: "Next" and "Skip", given as
			// "_skipTweenButton".
			SceneBuilder.Set(summary, "_skipTweenButton", SceneBuilder.Button(view, "QuestsSkipButton", "Skip"));

			// The reward text sits two levels down, in "OtherInfo/RewardsPanel". The checkmark
			// Transform is set directly on CompletedQuestElement.
			var element = Prefab("CompletedQuest");
			var script = element.AddComponent<CompletedQuestElement>();
			SceneBuilder.Set(script, "_description", SceneBuilder.Text(element, "Description"));
			var rewards = SceneBuilder.UI(SceneBuilder.UI(element, "OtherInfo"), "RewardsPanel");
			SceneBuilder.Set(script, "_reward", SceneBuilder.Text(rewards, "Reward"));
			script.Checkmark = SceneBuilder.Image(element, "Checkmark").transform;
			SceneBuilder.Set(summary, "_questElementPrefab", element);
			return summary;
		}

		private static LevelPanel BuildLevelPanel(GameObject parent)
		{
			var view = SceneBuilder.UI(parent, "LevelPanel");
			// LevelPanel gets a level text, a "Stars" container, a level-up particle system and
			// two audio sources, one for the level-up sound and one for the star sound.
			var panel = view.AddComponent<LevelPanel>();
			SceneBuilder.Set(panel, "LevelValue", SceneBuilder.Text(view, "LevelValue"));
			SceneBuilder.Set(panel, "StarsContainer", SceneBuilder.UI(view, "Stars").transform);
			SceneBuilder.Set(panel, "_levelUpParticle", SceneBuilder.Child(view, "LevelUpParticle").AddComponent<ParticleSystem>());
			SceneBuilder.Set(panel, "_sound", SceneBuilder.Child(view, "LevelUpSound").AddComponent<AudioSource>());
			SceneBuilder.Set(panel, "_starSound", SceneBuilder.Child(view, "StarSound").AddComponent<AudioSource>());

			var star = Prefab("Star");
			var script = star.AddComponent<QuestStar>();
			SceneBuilder.Set(script, "_starActive", SceneBuilder.Image(star, "StarActive").gameObject);
			SceneBuilder.Set(script, "_particle", star.AddComponent<ParticleSystem>());
			// The field receives the QuestStar component of the star prefab, not its GameObject.
			SceneBuilder.Set(panel, "_questStarPrefab", script);
			return panel;
		}

		// Level up: the new level, then each tap shows the unlocked skins and the rewards one by one.
		private static LevelUpRewardPanel BuildLevelUpRewards(GameObject parent)
		{
			// An Image and a Button are added to the panel object itself, so the whole panel is a
			// tap target.
			var panel = SceneBuilder.Panel<LevelUpRewardPanel>(parent, "LevelUpRewardPanel");
			var view = panel.gameObject;
			view.AddComponent<Image>();
			view.AddComponent<Button>();
			// ShiningSFX sits on a UI child with its own AudioSource.
			SceneBuilder.UI(view, "ShiningSFX").AddComponent<AudioSource>().gameObject.AddComponent<ShiningSFX>();

			// The level part is a badge holding the new level text, with sparks on the NewLevel
			// object.
			var level = SceneBuilder.UI(view, "NewLevel").AddComponent<LevelUpRewardLevel>();
			var badge = SceneBuilder.UI(level.gameObject, "LevelBadge");
			SceneBuilder.Set(level, "_container", badge.transform);
			SceneBuilder.Set(level, "_levelValue", SceneBuilder.Text(badge, "NewLevelValue"));
			SceneBuilder.Set(level, "_sparks", level.gameObject.AddComponent<ParticleSystem>());
			SceneBuilder.Set(panel, "_level", level);

			// The skins part wraps its icons in "SkinsBox", which is its container, and has its
			// own sparks.
			var skins = SceneBuilder.UI(view, "UnlockedSkins").AddComponent<LevelUpRewardSkins>();
			var skinsBox = SceneBuilder.UI(skins.gameObject, "SkinsBox");
			SceneBuilder.Set(skins, "_container", skinsBox.transform);
			SceneBuilder.Set(skins, "_skinIcons", SkinIcons(skinsBox));
			SceneBuilder.Set(skins, "_sparks", skins.gameObject.AddComponent<ParticleSystem>());
			SceneBuilder.Set(panel, "_skins", skins);

			// The reward part has one group each for soft currency, hard currency and a booster.
			// The booster group adds a name, an icon and a count.
			var reward = SceneBuilder.UI(view, "LevelReward").AddComponent<LevelUpRewardReward>();
			var rewardView = reward.gameObject;
			var softReward = SceneBuilder.UI(rewardView, "SoftReward");
			SceneBuilder.Set(reward, "_softCurrency", softReward);
			SceneBuilder.Set(reward, "_softCurrencyValue", SceneBuilder.Text(softReward, "SoftValue"));
			var hardReward = SceneBuilder.UI(rewardView, "HardReward");
			SceneBuilder.Set(reward, "_hardCurrency", hardReward);
			SceneBuilder.Set(reward, "_hardCurrencyValue", SceneBuilder.Text(hardReward, "HardValue"));
			var boosterReward = SceneBuilder.UI(rewardView, "BoosterReward");
			SceneBuilder.Set(reward, "_booster", boosterReward);
			SceneBuilder.Set(reward, "_boosterName", SceneBuilder.Text(boosterReward, "BoosterName"));
			SceneBuilder.Set(reward, "_boosterImage", SceneBuilder.Image(boosterReward, "BoosterIcon"));
			SceneBuilder.Set(reward, "_boosterCount", SceneBuilder.Text(boosterReward, "BoosterCount"));
			SceneBuilder.Set(reward, "_sparks", rewardView.AddComponent<ParticleSystem>());
			SceneBuilder.Set(panel, "_reward", reward);

			// The "Tap to continue" text is handed over as a Transform, not as a text component.
			SceneBuilder.Set(panel, "_tapToContinueText", SceneBuilder.Text(view, "TapToContinue", "Tap to continue").transform);
			return panel;
		}

		private static LevelSkinsUnlockedIcons SkinIcons(GameObject parent)
		{
			// Each call makes a new "SkinIcon" prefab. The level-up panel and every level row
			// therefore get separate prefabs.
			var icon = Prefab("SkinIcon");
			icon.AddComponent<Image>();
			icon.AddComponent<SkinIcon>();
			var icons = SceneBuilder.UI(parent, "SkinIcons").AddComponent<LevelSkinsUnlockedIcons>();
			return SceneBuilder.Set(icons, "_skinRewardPrefab", icon);
		}

		// The overview of the rewards of every level.
		private static Panel BuildLevelRewards(GameObject parent)
		{
			// LevelRewardsPanel shows the current level in "CurrentLevel" above the list.
			var panel = SceneBuilder.Panel<LevelRewardsPanel>(parent, "LevelRewardsPanel");
			SceneBuilder.Set(panel, "_level", SceneBuilder.Text(panel.gameObject, "CurrentLevel"));

			var row = Prefab("LevelRow");
			// Each level row shows its level label, a reward icons strip and a skin icons strip.
			var element = row.AddComponent<LevelRewardsListElement>();
			SceneBuilder.Set(element, "_levelLabel", SceneBuilder.Text(row, "Level"));
			// The "RewardIcon" prefab has an Image, an "Amount" text and a RewardIcon. It is given
			// to LevelRewardsIcons, and Set's return value is then passed on to the row as
			// "_rewardsIcons".
			var icon = Prefab("RewardIcon");
			icon.AddComponent<Image>();
			SceneBuilder.Text(icon, "Amount");
			icon.AddComponent<RewardIcon>();
			var icons = SceneBuilder.UI(row, "Rewards").AddComponent<LevelRewardsIcons>();
			SceneBuilder.Set(element, "_rewardsIcons", SceneBuilder.Set(icons, "_rewardIconPrefab", icon));
			SceneBuilder.Set(element, "_skinsIcons", SkinIcons(row));

			// ProgressionLevelRewardsList rebuilds its rows each time it is enabled, cloning the
			// "LevelRow" prefab into "Content".
			var list = SceneBuilder.UI(panel.gameObject, "LevelList").AddComponent<ProgressionLevelRewardsList>();
			SceneBuilder.Set(list, "_content", SceneBuilder.UI(list.gameObject, "Content").transform);
			SceneBuilder.Set(list, "_elementPrefab", row);
			CloseButton(panel, "LevelRewardsCloseButton");
			return panel;
		}

		// The wheel of fortune: the wheel with its rewards, the spin count, the next free spin, the
		// spin and double buttons and the free-spin icons.
		private static Panel BuildWheel(GameObject parent)
		{
			// WheelOfFortunePanel is given the spin count text directly.
			var panel = SceneBuilder.Panel<WheelOfFortunePanel>(parent, "WheelOfFortunePanel");
			var view = panel.gameObject;
			SceneBuilder.Set(panel, "_spinsCount", SceneBuilder.Text(view, "SpinsCount"));
			CounterView(view, "FreeSpinTimer");

			// The rewards are a child of "WheelDisc", so they turn with the disc. WheelOfFortune
			// gets the disc Transform as "_wheel".
			var wheel = SceneBuilder.UI(view, "Wheel").AddComponent<WheelOfFortune>();
			var disc = SceneBuilder.UI(wheel.gameObject, "WheelDisc");
			var rewards = SceneBuilder.UI(disc, "Rewards").AddComponent<WheelOfFortuneRewards>();
			SceneBuilder.Set(rewards, "_sparks", rewards.gameObject.AddComponent<ParticleSystem>());
			SceneBuilder.Set(rewards, "_rewardPrefab", WheelRewardPrefab());
			SceneBuilder.Set(wheel, "_wheel", disc.transform);
			SceneBuilder.Set(wheel, "_rewards", rewards);

			// The spin button calls wheel.Spin directly and also carries a
			// WheelOfFortuneSpinButton.
			SceneBuilder.Button(view, "SpinButton", "Spin", wheel.Spin).gameObject.AddComponent<WheelOfFortuneSpinButton>();
			// FreeSpinsCountPanel gets a plain Image prefab as its spin icon.
			var freeSpins = SceneBuilder.UI(view, "FreeSpins").AddComponent<FreeSpinsCountPanel>();
			var icon = Prefab("FreeSpinIcon");
			icon.AddComponent<Image>();
			SceneBuilder.Set(freeSpins, "_spinIconPrefab", icon);

			// ProgressionWheelDouble sits on the panel and holds the rewards, the free-spin panel
			// and a double button made by MenuScreens.DoubleButton.
			var doubler = view.AddComponent<ProgressionWheelDouble>();
			SceneBuilder.Set(doubler, "_rewards", rewards);
			SceneBuilder.Set(doubler, "_freeSpins", freeSpins);
			SceneBuilder.Set(doubler, "_doubleButton", MenuScreens.DoubleButton(view, "DoubleRewardButton"));

			// The pointer ticks as the poles pass it; the spin, its end and the award have their sounds.
			var pointer = SceneBuilder.Sounds(view, "WheelPointer", 1);
			// The indicator reads the same disc Transform that the wheel turns.
			SceneBuilder.Set(pointer.AddComponent<WheelOfFortuneIndicator>(), "_wheel", disc.transform);
			pointer.AddComponent<WheelOfFortuneTickSound>();
			var spinSound = SceneBuilder.Child(view, "WheelSpinSound");
			spinSound.AddComponent<AudioSource>();
			// The spin-end source is a child of the spin sound object. WheelOfFortuneSpinningSound
			// sits beside the spin source.
			SceneBuilder.Child(spinSound, "WheelSpinEndSound").AddComponent<AudioSource>();
			spinSound.AddComponent<WheelOfFortuneSpinningSound>();
			SceneBuilder.Sounds(view, "WheelAwardSound", 1).AddComponent<WheelOfFortuneAwardSound>();
			CloseButton(panel, "WheelCloseButton");
			return panel;
		}

		private static GameObject WheelRewardPrefab()
		{
			// Each wheel reward has an icon, a text carrying GrayOutText, text materials and a
			// particle system for the doubled reward.
			var prefab = Prefab("WheelReward");
			var reward = prefab.AddComponent<WheelOfFortuneReward>();
			SceneBuilder.Set(reward, "_rewardImage", SceneBuilder.Image(prefab, "Icon"));
			var text = SceneBuilder.Text(prefab, "Text");
			text.gameObject.AddComponent<GrayOutText>();
			SceneBuilder.Set(reward, "_rewardText", text);
			// There are two MaterialWithGrayOut entries. Each gets two new materials using the
			// "Standard" shader, one for the normal look and one for the grayed-out look.
			var materials = new MaterialWithGrayOut[2];
			for (int i = 0; i < materials.Length; i++)
				materials[i] = new MaterialWithGrayOut { normal = new Material(Shader.Find("Standard")), grayedOut = new Material(Shader.Find("Standard")) };
			SceneBuilder.Set(reward, "_textMaterials", materials);
			SceneBuilder.Set(reward, "_doubleParticle", prefab.AddComponent<ParticleSystem>());
			return prefab;
		}

		private static void BuildWheelButton(GameObject menu, Panel wheel)
		{
			// The button gets a null label and opens the wheel through PushOnce.
			var view = SceneBuilder.Button(menu, "WheelButton", null, () => PushOnce(wheel)).gameObject;
			// The animated icon holds its own disc and pointer Transforms.
			var icon = SceneBuilder.UI(view, "WheelIcon").AddComponent<WheelOfFortuneAnimatedButton>();
			SceneBuilder.Set(icon, "_wheel", SceneBuilder.UI(icon.gameObject, "WheelIconDisc").transform);
			SceneBuilder.Set(icon, "_pointer", SceneBuilder.UI(icon.gameObject, "WheelIconPointer").transform);

			// WheelOfFortuneButton gets the animated icon, the spin count object and text, and the
			// timer frame with its Counter.
			var button = view.AddComponent<WheelOfFortuneButton>();
			SceneBuilder.Set(button, "_wheelOfFortuneAnimatedButton", icon);
			var spinCount = SceneBuilder.UI(view, "SpinCount");
			SceneBuilder.Set(button, "_spinCountObject", spinCount);
			SceneBuilder.Set(button, "_spinCountText", SceneBuilder.Text(spinCount, "SpinCountText"));
			var timer = CounterView(view, "SpinTimer");
			SceneBuilder.Set(button, "_timerFrame", timer.gameObject);
			SceneBuilder.Set(button, "_spinTimerCounter", timer);
		}

		// The skin shop: the carousel of skins and the buy and equip buttons for the one it shows.
		private static Panel BuildShop(GameObject parent)
		{
			var panel = SceneBuilder.Panel<Panel>(parent, "SkinShopPanel");
			var view = panel.gameObject;
			// The carousel is a plain child object, not a UI object, and has its own camera. Its
			// position difference is (3, 0, 1).
			var swiper = SceneBuilder.Child(view, "Carousel").AddComponent<HorizontalSwiper>();
			swiper.PositionDifference = new Vector3(3f, 0f, 1f);
			swiper.AssosiatedCamera = SceneBuilder.Child(view, "CarouselCamera").AddComponent<Camera>();
			swiper.ButtonPrev = SceneBuilder.Button(view, "SkinPrevButton", "<");
			swiper.ButtonNext = SceneBuilder.Button(view, "SkinNextButton", ">");
			// The "CarouselView" RawImage carries CarouselRenderTexture.
			SceneBuilder.UI(view, "CarouselView").AddComponent<RawImage>().gameObject.AddComponent<CarouselRenderTexture>();

			// ProgressionSkinShop holds the swiper, the name and price texts, three buy buttons
			// (coins, gems, in-app) and the equip button.
			var shop = view.AddComponent<ProgressionSkinShop>();
			SceneBuilder.Set(shop, "_swiper", swiper);
			SceneBuilder.Set(shop, "_name", SceneBuilder.Text(view, "SkinName"));
			SceneBuilder.Set(shop, "_price", SceneBuilder.Text(view, "SkinPrice"));
			SceneBuilder.Set(shop, "_buyWithCoins", SceneBuilder.Button(view, "BuyWithCoinsButton", "Buy with coins"));
			SceneBuilder.Set(shop, "_buyWithGems", SceneBuilder.Button(view, "BuyWithGemsButton", "Buy with gems"));
			SceneBuilder.Set(shop, "_buyInApp", SceneBuilder.Button(view, "BuyInAppButton", "Buy"));
			SceneBuilder.Set(shop, "_equip", SceneBuilder.Button(view, "EquipSkinButton", "Equip"));
			CloseButton(panel, "ShopCloseButton");
			return panel;
		}

		// The booster choices: for each booster the count owned, the toggle that equips it, its price
		// and the button that buys it.
		private static void BuildBoosterChoices(GameObject boosterScreen)
		{
			// Only these three booster types get a row.
			foreach (var type in new[] { BoosterType.BoosterDoubleDash, BoosterType.BoosterFishMagnet, BoosterType.BoosterHeadStart })
			{
				// The enum name minus its "Booster" prefix names the row. BoosterDoubleDash gives
				// "DoubleDash", with children "DoubleDashCount", "DoubleDashToggle",
				// "DoubleDashPrice" and "DoubleDashBuyButton".
				string name = type.ToString().Substring("Booster".Length);
				var row = SceneBuilder.UI(boosterScreen, name);
				var choice = row.AddComponent<ProgressionBoosterChoice>();
				SceneBuilder.Set(choice, "_type", type);
				SceneBuilder.Set(choice, "_count", SceneBuilder.Text(row, name + "Count"));
				SceneBuilder.Set(choice, "_equip", SceneBuilder.Toggle(row, name + "Toggle"));
				SceneBuilder.Set(choice, "_price", SceneBuilder.Text(row, name + "Price"));
				SceneBuilder.Set(choice, "_buy", SceneBuilder.Button(row, name + "BuyButton", "Buy"));
			}
		}

		private static void BuildDolphinPreview(GameObject root, Panel menu)
		{
			// The preview sits under the root with a "PreviewCamera" child. ProgressionMenuPreview
			// links the presentation to the menu panel.
			var view = SceneBuilder.UI(root, "DolphinPreview");
			var presentation = view.AddComponent<IntroDolphinPresentation>();
			presentation.AssosiatedCamera = SceneBuilder.Child(view, "PreviewCamera").AddComponent<Camera>();
			var preview = view.AddComponent<ProgressionMenuPreview>();
			SceneBuilder.Set(preview, "_menu", menu);
			SceneBuilder.Set(preview, "_presentation", presentation);
		}
	}
}
