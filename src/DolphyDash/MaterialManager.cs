/*
 * Swaps the render queues of two material sets when the camera crosses the water line. The set on
 * the camera's side draws at 3001, after the other set at 2999.
 */
using UnityEngine;
using DG.Tweening;

namespace Zalvevex.DolphyDash
{
	public class MaterialManager : MonoBehaviour
	{
		[SerializeField]
		protected Material[] _materialsOverWater;
		[SerializeField]
		protected Material[] _materialsBelowWater;

		private void Start()
		{
			CameraPositionAdjuster.CameraMovedBelowWater.Add(OnCameraMovedBelowWater);
			CameraPositionAdjuster.CameraMovedOverWater.Add(OnCameraMovedOverWater);

			// Game end also restores the below-water order, and the direct call sets it at start.
			// The materials are shared assets, so every renderer that uses them changes.
			GameMaster.GameEnded.Add(OnCameraMovedBelowWater);
			OnCameraMovedBelowWater();
		}

		/// <summary>
		/// Called when dolphy moved over water.
		/// </summary>
		private void OnCameraMovedOverWater()
		{
			for (int i = 0; i < _materialsBelowWater.Length; i++)
			{
				_materialsBelowWater[i].renderQueue = 2999;
			}
			for (int i = 0; i < _materialsOverWater.Length; i++)
			{
				_materialsOverWater[i].renderQueue = 3001;
			}
		}

		/// <summary>
		/// Called when dolphy moved below water.
		/// </summary>
		private void OnCameraMovedBelowWater()
		{
			for (int i = 0; i < _materialsBelowWater.Length; i++)
			{
				_materialsBelowWater[i].renderQueue = 3001;
			}
			for (int i = 0; i < _materialsOverWater.Length; i++)
			{
				_materialsOverWater[i].renderQueue = 2999;
			}
		}
	}
}
