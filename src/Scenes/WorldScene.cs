/*
 * The world sub-scene: what the gameplay draws with and does not move with the player: the UI
 * camera (CameraManager.UICamera maps world points onto the canvas with it), the ocean materials'
 * waves (WaterManager), their draw order at the water line (MaterialManager: the surface over
 * water, its underside below) and the caustics projected on the sea floor (ProjectorMaterial).
 */
using UnityEngine;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public static class WorldScene
	{
		public static Material OceanMaterial, OceanRantMaterial;

		public static void Build()
		{
			var root = SceneBuilder.Root("World");
			OceanMaterial = new Material(Shader.Find("Ocean"));
			OceanRantMaterial = new Material(Shader.Find("OceanRant"));

			var uiCamera = SceneBuilder.Child(root, "UICamera").AddComponent<Camera>();
			uiCamera.orthographic = true;

			var water = SceneBuilder.Child(root, "Water").AddComponent<WaterManager>();
			SceneBuilder.Set(water, "_oceanMaterial", OceanMaterial);
			SceneBuilder.Set(water, "_oceanRantMaterial", OceanRantMaterial);

			var materials = SceneBuilder.Child(root, "Materials").AddComponent<MaterialManager>();
			SceneBuilder.Set(materials, "_materialsOverWater", new[] { OceanMaterial });
			SceneBuilder.Set(materials, "_materialsBelowWater", new[] { OceanRantMaterial });

			var caustics = SceneBuilder.Child(root, "Caustics").AddComponent<ProjectorMaterial>();
			SceneBuilder.Set(caustics, "_material", new Material(Shader.Find("Projector")));
			SceneBuilder.Set(caustics, "_frames", new[] { Resources.Load<Texture2D>("Caustics/0"), Resources.Load<Texture2D>("Caustics/1") });
			SceneBuilder.Set(caustics, "_velocity", new Vector2(0.02f, 0f));

			SceneBuilder.Activate(root);
		}
	}
}
