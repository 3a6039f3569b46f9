/*
 * The prefabs of a run, registered under the Resources paths the game loads them from: the world
 * objects the spawners place (Objects/<name>: the fish coin with its bubble blow, the obstacles,
 * the gold rush shard, the shark, the rocket with its warning icon; the ship floats on the waves),
 * the dolphin models (Bodies/Models/<Skin>, each with a blank skinned mesh for the particles to
 * emit from), and the effects the player and the dash leave behind. Obstacles are triggers on the
 * DeadlyCollider layer; pickups are plain colliders on the Pickup layer, found by the player's
 * trigger, so the near-miss box (a plain collider too) only meets obstacles.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public static class PrefabsRun
	{
		public static GameObject JumpInSplash, JumpOutSplash, JumpOutSound, SplashSound;
		public static GameObject DestructionEffect, DestructionSound;
		public static GameObject WaterSheet, Terrain;

		public static void Register()
		{
			var fuel = Pickup<Coin>("Fuel", 0.8f, ObjectID.None);
			var blow = fuel.AddComponent<PickupBlow>();
			SceneBuilder.Set(blow, "_animationObject", SceneBuilder.Child(fuel, "BlowAnimation"));
			SceneBuilder.Set(blow, "_particleSystem", SceneBuilder.Child(fuel, "BlowParticles").AddComponent<ParticleSystem>());
			Register("Objects/Fuel", fuel);
			Register("Objects/GoldRushShard", Pickup<GoldRushShard>("GoldRushShard", 1f, ObjectID.None));
			Register("Objects/Fugu", Obstacle<SceneObject>("Fugu", new Vector2(1.5f, 1.5f), ObjectID.Fugu, Dashable.Yes));
			var ship = Obstacle<SceneObject>("Ship", new Vector2(6f, 2f), ObjectID.Ship, Dashable.No);
			ship.AddComponent<OnTheWater>();
			Register("Objects/Ship", ship);
			Register("Objects/Shark", Obstacle<SceneObject>("Shark", new Vector2(3f, 1.2f), ObjectID.Shark, Dashable.WithBooster));
			Register("Objects/Rocket", Rocket());

			foreach (Skin skin in Enum.GetValues(typeof(Skin)))
			{
				var model = PrefabAsset.Create(skin.ToString());
				model.AddComponent<Animator>();
				model.AddComponent<SkinnedMeshRenderer>();
				model.AddComponent<DolphinAnimationEvents>();
				Register("Bodies/Models/" + skin, model);
			}

			JumpInSplash = Effect("JumpInSplash");
			JumpOutSplash = Effect("JumpOutSplash");
			DestructionEffect = Effect("DestructionEffect");
			JumpOutSound = Sound("JumpOutSound");
			SplashSound = Sound("SplashSound");
			DestructionSound = Sound("DestructionSound");

			WaterSheet = PrefabAsset.Create("WaterSheet");
			SceneBuilder.Child(WaterSheet, "Tile");
			Terrain = PrefabAsset.Create("Terrain");
		}

		private static void Register(string path, GameObject prefab)
		{
			Resources.Register(path, prefab);
		}

		private static GameObject WorldObject<T>(string name, Vector2 size, string layer, ObjectID id) where T : SceneObject
		{
			var prefab = PrefabAsset.Create(name);
			prefab.layer = LayerMask.NameToLayer(layer);
			prefab.AddComponent<RectTransform>().sizeDelta = size;
			prefab.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1f);
			var sceneObject = prefab.AddComponent<T>();
			sceneObject.objectID = id;
			SceneBuilder.Set(sceneObject, "_animators", new Animator[0]);
			return prefab;
		}

		private static GameObject Pickup<T>(string name, float size, ObjectID id) where T : SceneObject
		{
			var prefab = WorldObject<T>(name, new Vector2(size, size), "Pickup", id);
			prefab.GetComponent<SceneObject>().type = SceneObject.ObjectType.Pickup;
			if (typeof(T) == typeof(Coin))
				prefab.AddComponent<SoundPlayer>().sounds = SceneBuilder.Clips("Fish", 7);
			else
			{
				prefab.AddComponent<AudioSource>();
				SceneBuilder.Set(prefab.GetComponent<T>(), "_mesh", SceneBuilder.Child(prefab, "Mesh"));
			}
			return prefab;
		}

		private static GameObject Obstacle<T>(string name, Vector2 size, ObjectID id, Dashable dashable) where T : SceneObject
		{
			var prefab = WorldObject<T>(name, size, "DeadlyCollider", id);
			prefab.GetComponent<BoxCollider>().isTrigger = true;
			var sceneObject = prefab.GetComponent<SceneObject>();
			sceneObject.type = SceneObject.ObjectType.Obstacle;
			sceneObject.isDashable = dashable;
			return prefab;
		}

		// The rocket shows its warning icon from its view distance ahead of the view, then flies in.
		private static GameObject Rocket()
		{
			var rocket = Obstacle<RocketObstacle>("Rocket", new Vector2(2f, 0.6f), ObjectID.Rocket, Dashable.Yes).GetComponent<RocketObstacle>();
			rocket.type = SceneObject.ObjectType.RocketObstacle;
			SceneBuilder.Set(rocket, "_additionalViewDistance", 10f);
			var warning = PrefabAsset.Create("RocketWarning");
			warning.AddComponent<RectTransform>();
			warning.AddComponent<Image>();
			return SceneBuilder.Set(rocket, "_warningIconPrefab", warning).gameObject;
		}

		private static GameObject Effect(string name)
		{
			var prefab = PrefabAsset.Create(name);
			prefab.AddComponent<ParticleSystem>();
			prefab.AddComponent<ParticleScalledBurst>();
			return prefab;
		}

		private static GameObject Sound(string name)
		{
			var prefab = PrefabAsset.Create(name);
			prefab.AddComponent<AudioSource>();
			return prefab;
		}
	}
}
