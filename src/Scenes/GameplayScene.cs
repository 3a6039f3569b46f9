/*
 * The gameplay sub-scene: the run's managers (config, game flow, dash, gold rush, spawning, skins,
 * boosters, wallet, sound), the dolphin with its movement, animation, health, score and collision
 * parts, its sounds and particles, the camera that follows it, the terrain with the water, air and
 * existence colliders, and an overlay canvas with the gameplay input (left half swims and jumps,
 * right half dashes), the mini tutorials and the gold rush icon. The animation clips are art and
 * absent: the table here says which animation events a dolphin state raises, and when, once the
 * code plays that state.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public static class GameplayScene
	{
		// State (bool, trigger or state name) -> the animation events of its clip. A high jump plays
		// HighJump, and JumpingLoops too when it has room for more loops; the somersault is HighJump's.
		private static readonly Dictionary<int, AnimationEvent[]> AnimationEvents = new Dictionary<int, AnimationEvent[]>
		{
			{ Animator.StringToHash("isSwimming"), new[] { Event(0.2f, "DolphinSound") } },
			{ Animator.StringToHash("DashStarted"), new[] { Event(0f, "AccelerationSound") } },
			{ Animator.StringToHash("HighJump"), new[] { Event(0f, "HighJumpSound"), Event(0.5f, "Somersault") } },
			{ Animator.StringToHash("JumpingLoops"), new[] { Event(0.5f, "JumpLoopEnd") } },
		};

		public static void Build()
		{
			PrefabsRun.Register();
			Animator.StatePlayed = PlayAnimationEvents;

			var root = SceneBuilder.Root("Gameplay");
			var config = Zalvevex.DolphyDash.Config.GameConfig.Load();
			SceneBuilder.Set(Manager(root, "GameConfigManager").AddComponent<GameConfigManager>(), "_gameConfig", config);
			Manager(root, "Consts").AddComponent<Consts>();
			Manager(root, "ComponentCache").AddComponent<DelfinekComponentCache>();
			Manager(root, "GameMaster").AddComponent<GameMaster>();
			Manager(root, "TutorialManager").AddComponent<TutorialManager>();
			Manager(root, "CameraManager").AddComponent<CameraManager>();
			Manager(root, "CurrencyManager").AddComponent<CurrencyManager>();
			Manager(root, "SkinManager").AddComponent<SkinManager>();
			Manager(root, "BoosterInventoryManager").AddComponent<BoosterInventoryManager>();
			var dash = Manager(root, "DashManager").AddComponent<DashManager>();
			dash.destructionEffect = PrefabsRun.DestructionEffect;
			dash.destructionSFXAboveWater = PrefabsRun.DestructionSound;
			dash.destructionSFXBelowWater = PrefabsRun.DestructionSound;
			Manager(root, "GoldRushManager").AddComponent<GoldRushManager>();
			Manager(root, "CoinSetManager").AddComponent<CoinSetManager>();
			Manager(root, "FishBubbleBlowAnimation").AddComponent<FishBubbleBlowAnimation>();
			BuildSound(Manager(root, "SoundManager"));

			BuildPlayer(root);
			Manager(root, "ObjectManager").AddComponent<ObjectManager>();
			BuildCamera(root);
			BuildTerrain(root);
			BuildCanvas(root);
			var currencyAnimation = BuildCurrencyAnimation(root);

			SceneBuilder.Activate(root);
			currencyAnimation.Init();
		}

		// Each manager on its own object, so that a second copy elsewhere only removes that object.
		private static GameObject Manager(GameObject root, string name)
		{
			return SceneBuilder.Child(root, name);
		}

		private static AnimationEvent Event(float time, string method)
		{
			return new AnimationEvent { time = time, functionName = method };
		}

		private static void PlayAnimationEvents(Animator animator, int state)
		{
			if (!AnimationEvents.TryGetValue(state, out var events))
			{
				return;
			}
			foreach (var animationEvent in events)
			{
				Timer.InvokeDelayed(animationEvent.time / Mathf.Max(animator.speed, 0.1f), () =>
				{
					if (animator != null && animator.gameObject.activeInHierarchy)
					{
						animator.gameObject.SendMessage(animationEvent.functionName, SendMessageOptions.DontRequireReceiver);
					}
				});
			}
		}

		private static void BuildSound(GameObject manager)
		{
			SceneBuilder.Set(manager.AddComponent<SoundManager>(), "_masterMixer", new AudioMixer());
			foreach (var name in new[] { "Payment", "Ingame", "Goldrush" })
				SceneBuilder.Child(manager, name).AddComponent<AudioSource>();
		}

		private static void BuildPlayer(GameObject root)
		{
			var player = SceneBuilder.Child(root, "Player");
			player.layer = LayerMask.NameToLayer("Player");
			player.AddComponent<PlayerHealthComponent>();
			player.AddComponent<PlayerScoreComponent>();
			SceneBuilder.Child(player, "body");
			player.AddComponent<PlayerAnimationComponent>();
			var movement = player.AddComponent<PlayerMovementComponent>();
			SceneBuilder.Set(movement, "_particlesJumpInPrefab", PrefabsRun.JumpInSplash);
			SceneBuilder.Set(movement, "_particlesJumpOutPrefab", PrefabsRun.JumpOutSplash);
			SceneBuilder.Set(movement, "_jumpOutSFX", PrefabsRun.JumpOutSound);
			SceneBuilder.Set(movement, "_splashSFX", new[] { PrefabsRun.SplashSound });
			player.AddComponent<PlayerJumpInSlomoComponent>();

			// The dolphin's particles: its trail, bubbles and (in a jump) drops from the skin's mesh, and
			// the splash with its sound near the surface. Drops and splash start without emission.
			var trail = Particles(player, "Trail").gameObject;
			trail.AddComponent<TrailParticles>();
			trail.AddComponent<RotateWithPlayer>();
			var bubbles = Particles(player, "Bubbles").gameObject;
			bubbles.AddComponent<BubbleParticles>();
			var bubblesQuality = bubbles.AddComponent<ScaleEmissionToQuality>();
			bubblesQuality.minQualityEmission = 5f;
			bubblesQuality.maxQualityEmission = 20f;
			bubblesQuality.minQualityLifetime = 0.5f;
			bubblesQuality.maxQualityLifetime = 1.5f;
			var drops = Particles(player, "WaterDrops");
			drops.enableEmission = false;
			drops.gameObject.AddComponent<WaterDropsParticles>();
			var splashes = SceneBuilder.Child(player, "WaterSplashes");
			SceneBuilder.Child(splashes, "SplashSound").AddComponent<AudioSource>();
			Particles(splashes, "Splash").enableEmission = false;
			splashes.AddComponent<WaterSplashes>();

			// The dash's and the gold rush's particles (off until their event), the shark attack's.
			var dash = Particles(player, "DashParticles");
			dash.enableEmission = false;
			dash.gameObject.AddComponent<DashParticles>();
			dash.gameObject.AddComponent<DashParticlesScaler>();
			var goldRush = SceneBuilder.Child(player, "GoldRushParticles");
			Particles(goldRush, "Particles").enableEmission = false;
			goldRush.AddComponent<GoldRushParticles>();
			goldRush.AddComponent<DisableBelowQuality>().minLevel = QualityManager.QualityLevel.HIGH;
			Particles(player, "SharknadoIndicator").gameObject.AddComponent<SharknadoIndicator>();

			// The dolphin's sounds, with blank clips; the dash's first clip is above the water, its second below.
			SceneBuilder.Sounds(player, "DashSound", 2).AddComponent<DashSound>();
			var death = SceneBuilder.Child(player, "DeathSound");
			death.AddComponent<AudioSource>();
			death.AddComponent<DeathSound>();
			var headStart = SceneBuilder.Child(player, "HeadStartSound");
			headStart.AddComponent<AudioSource>();
			headStart.AddComponent<HeadStartSound>();
			headStart.AddComponent<PauseSFX>();
			SceneBuilder.Sounds(player, "HighJumpSound", 1).AddComponent<HighJumpSound>();
			SceneBuilder.Sounds(player, "LowJumpSound", 1).AddComponent<LowJumpSound>();
			SceneBuilder.Sounds(player, "GrowlSound", 1).AddComponent<GrowlSound>();
			SceneBuilder.Sounds(player, "AccelerationSound", 1).AddComponent<AccelerationSound>();

			// The body's trigger meets obstacles, pickups, the water and the air.
			var body = SceneBuilder.Child(player, "Collider");
			body.layer = player.layer;
			var collider = body.AddComponent<BoxCollider>();
			collider.size = new Vector3(1.6f, 0.6f, 1f);
			collider.isTrigger = true;
			body.AddComponent<PlayerCollisionComponent>();

			// A wider box around the body: an obstacle that leaves it without a hit was a near miss.
			var nearMiss = SceneBuilder.Child(player, "NearMiss");
			nearMiss.AddComponent<BoxCollider>().size = new Vector3(4f, 2.4f, 1f);
			nearMiss.AddComponent<NearMiss>();

			// A tall thin trigger under the dolphin: what passes through it in the air is jumped over.
			var jumpOver = SceneBuilder.Child(player, "JumpOver");
			var jumpCollider = jumpOver.AddComponent<BoxCollider>();
			jumpCollider.size = new Vector3(0.4f, 30f, 1f);
			jumpCollider.center = new Vector3(0f, -15.5f, 0f);
			jumpCollider.isTrigger = true;
			jumpOver.AddComponent<JumpOver>();
		}

		private static ParticleSystem Particles(GameObject parent, string name)
		{
			return SceneBuilder.Child(parent, name).AddComponent<ParticleSystem>();
		}

		private static void BuildCamera(GameObject root)
		{
			var camera = SceneBuilder.Child(root, "Main Camera");
			camera.tag = "MainCamera";
			camera.transform.localPosition = new Vector3(0f, 0f, -20f);
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraPositionAdjuster>();
		}

		private static void BuildTerrain(GameObject root)
		{
			var terrain = SceneBuilder.Child(root, "Terrain");
			var manager = terrain.AddComponent<TerrainManager>();
			SceneBuilder.Set(manager, "_waterSheet", PrefabsRun.WaterSheet);
			SceneBuilder.Set(manager, "_waterDepth", 30f);
			SceneBuilder.Set(manager, "_backgroundTerrainPrefabs", Terrains(3));
			SceneBuilder.Set(manager, "_backgroundWidth", 60f);
			SceneBuilder.Set(manager, "_backgroundPosition", 30f);
			SceneBuilder.Set(manager, "_midgroundTerrainPrefabs", Terrains(7));
			SceneBuilder.Set(manager, "_midgroundWidth", 40f);
			SceneBuilder.Set(manager, "_midgroundPosition", 15f);
			SceneBuilder.Set(manager, "_foregroundTerrainPrefabs", Terrains(3));
			SceneBuilder.Set(manager, "_foregroundWidth", 30f);
			SceneBuilder.Set(manager, "_foregroundPosition", 5f);

			var background = SceneBuilder.Child(root, "Backgrounds");
			for (int i = 0; i < 5; i++)
			{
				var plane = SceneBuilder.Child(background, "BackgroundPlane" + i);
				var layer = plane.AddComponent<BackgroundLayer>();
				SceneBuilder.Set(layer, "_content", SceneBuilder.Child(plane, "Content").transform);
				SceneBuilder.Set(manager, "_backgroundPlane" + i, layer);
				SceneBuilder.Set(manager, "_background" + i + "Velocity", 0.1f * (i + 1));
			}

			// Sized by TerrainManager.Start from the water depth; they follow the player's x.
			SceneBuilder.Set(manager, "_waterCollider", Collider(terrain, "WaterCollider", "Water", false));
			SceneBuilder.Set(manager, "_airCollider", Collider(terrain, "AirCollider", "Air", false));
			SceneBuilder.Set(manager, "_existenceCollider", Collider(terrain, "ExistenceCollider", "ExistenceCollider", true));
		}

		private static GameObject[] Terrains(int count)
		{
			var terrains = new GameObject[count];
			for (int i = 0; i < count; i++)
				terrains[i] = PrefabsRun.Terrain;
			return terrains;
		}

		private static GameObject Collider(GameObject parent, string name, string layer, bool trigger)
		{
			var child = SceneBuilder.Child(parent, name);
			child.layer = LayerMask.NameToLayer(layer);
			child.AddComponent<BoxCollider>().isTrigger = trigger;
			return child;
		}

		private static void BuildCanvas(GameObject root)
		{
			var canvas = SceneBuilder.UI(root, "GameplayCanvas");
			canvas.AddComponent<Canvas>();

			// The whole screen takes the gameplay touches.
			var input = SceneBuilder.UI(canvas, "GameplayInput");
			input.AddComponent<Image>().color = Color.clear;
			input.AddComponent<GameplayInput>();

			var jump = SceneBuilder.UI(canvas, "JumpMiniTutorial");
			var jumpTutorial = jump.AddComponent<JumpMiniTutorial>();
			SceneBuilder.Set(jumpTutorial, "_text", SceneBuilder.Text(jump, "JumpText", "Hold left to swim up and jump").transform);
			var hand = SceneBuilder.UI(jump, "HandPosition");
			SceneBuilder.Set(jumpTutorial, "_handPosition", hand.transform);
			SceneBuilder.Set(jumpTutorial, "_handImage", SceneBuilder.Image(hand, "Hand").transform);
			for (int i = 1; i <= 3; i++)
				SceneBuilder.Set(jumpTutorial, "_circle" + i, SceneBuilder.Image(jump, "Circle" + i).transform);
			jump.SetActive(false);

			var dash = SceneBuilder.UI(canvas, "DashMiniTutorial");
			var dashTutorial = dash.AddComponent<DashMiniTutorial>();
			SceneBuilder.Set(dashTutorial, "_text", SceneBuilder.Text(dash, "DashText", "Tap right to dash").transform);
			SceneBuilder.Set(dashTutorial, "_hand", SceneBuilder.Image(dash, "Hand").transform);
			SceneBuilder.Set(dashTutorial, "_rays", SceneBuilder.Image(dash, "Rays").transform);
			dash.SetActive(false);

			var tutorial = canvas.AddComponent<GameplayShortTutorial>();
			SceneBuilder.Set(tutorial, "_jumpTutorial", jumpTutorial);
			SceneBuilder.Set(tutorial, "_dashTutorial", dashTutorial);

			var icon = SceneBuilder.UI(canvas, "GoldRushIcon");
			icon.AddComponent<AudioSource>();
			var shards = new GameObject[3];
			for (int i = 0; i < 3; i++)
				shards[i] = SceneBuilder.Image(icon, "Shard" + i).gameObject;
			var particles = SceneBuilder.Child(icon, "Particles");
			particles.AddComponent<ParticleSystem>();
			var goldRushIcon = icon.AddComponent<GoldRushIcon>();
			SceneBuilder.Set(goldRushIcon, "_shards", shards);
			SceneBuilder.Set(goldRushIcon, "_particles", particles.AddComponent<TimeScaleIndependentParticle>());
		}

		// The fish and gems that fly from where they were won to the wallet on the canvas.
		private static CurrencyAnimation BuildCurrencyAnimation(GameObject root)
		{
			var view = SceneBuilder.UI(root.transform.Find("GameplayCanvas").gameObject, "CurrencyAnimation");
			var animation = view.AddComponent<CurrencyAnimation>();
			SceneBuilder.Set(animation, "_softCurrencyPrefab", CurrencyParticle("SoftCurrencyParticle", AnalyticsManager.CurrencyType.Soft));
			SceneBuilder.Set(animation, "_hardCurrencyPrefab", CurrencyParticle("HardCurrencyParticle", AnalyticsManager.CurrencyType.Premium));
			SceneBuilder.Set(animation, "_particles", SceneBuilder.Child(view, "Particles").AddComponent<ParticleSystem>());
			SceneBuilder.Set(animation, "_softCurrencyText", SceneBuilder.Text(view, "SoftCurrencyText"));
			SceneBuilder.Set(animation, "_hardCurrencyText", SceneBuilder.Text(view, "HardCurrencyText"));
			SceneBuilder.Set(animation, "_softCurrencySound", view.AddComponent<AudioSource>());
			SceneBuilder.Set(animation, "_hardCurrencySound", view.AddComponent<AudioSource>());
			view.SetActive(false);
			return animation;
		}

		private static GameObject CurrencyParticle(string name, AnalyticsManager.CurrencyType type)
		{
			var prefab = PrefabAsset.Create(name);
			prefab.AddComponent<RectTransform>();
			prefab.AddComponent<Image>();
			prefab.AddComponent<CurrencyAnimationParticle>()._currencyType = type;
			return prefab;
		}
	}
}
