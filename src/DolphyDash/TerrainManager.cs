/*
 * Scrolls a side-on world: each of three terrain layers (background, midground, foreground) and
 * the water sheet keeps three pooled tiles in a row, and when the camera passes the right edge of
 * the middle tile the left tile is released and a new one spawned on the right. Start sizes the
 * colliders from the configured water depth and calls Restart, which also runs on every GameEnded
 * event to rebuild the tiles. Update follows the player's x, and only forward movement drives the
 * five parallax planes, the tile recycling and the caustics projector.
 */
using UnityEngine;
using System.Collections.Generic;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class TerrainManager : Base
	{
		[SerializeField] protected GameObject _waterSheet;
		[SerializeField] protected float _waterDepth;

		[SerializeField] protected GameObject[] _backgroundTerrainPrefabs;
		[SerializeField] protected float _backgroundPosition;
		[SerializeField] protected float _backgroundWidth;
		[SerializeField] protected GameObject[] _midgroundTerrainPrefabs;
		[SerializeField] protected float _midgroundPosition;
		[SerializeField] protected float _midgroundWidth;
		[SerializeField] protected GameObject[] _foregroundTerrainPrefabs;
		[SerializeField] protected float _foregroundPosition;
		[SerializeField] protected float _foregroundWidth;

		[SerializeField] protected GameObject _causticsProjector;
		[SerializeField] protected float _causticsProjectorDistance;

		[SerializeField] protected BackgroundLayer _backgroundPlane0;
		[SerializeField, Range (0f, 1f)] protected float _background0Velocity;
		[SerializeField] protected BackgroundLayer _backgroundPlane1;
		[SerializeField, Range (0f, 1f)] protected float _background1Velocity;
		[SerializeField] protected BackgroundLayer _backgroundPlane2;
		[SerializeField, Range (0f, 1f)] protected float _background2Velocity;
		[SerializeField] protected BackgroundLayer _backgroundPlane3;
		[SerializeField, Range (0f, 1f)] protected float _background3Velocity;
		[SerializeField] protected BackgroundLayer _backgroundPlane4;
		[SerializeField, Range (0f, 1f)] protected float _background4Velocity;
		[SerializeField] protected float _backgroundPlaneDepth;

		[SerializeField] protected GameObject _waterCollider;
		[SerializeField] protected GameObject _existenceCollider;
		[SerializeField] protected GameObject _airCollider;

		private float _depth;
		private float _lastPlayerPosX;
		private Transform _cameraTransform;

		private Vector3 _foregroundCenterPos;
		private Vector3 _midgroundCenterPos;
		private Vector3 _backgroundCenterPos;
		private float _waterCenterPos;

		private GameObject[] _waters = new GameObject[3];
		private List<int> _lastBackgroundTerrains = new List<int> ();
		private List<int> _lastMidgroundTerrains = new List<int> ();
		private List<int> _lastForegroundTerrains = new List<int> ();
		private GameObject[] _backgroundTerrains = new GameObject[3];
		private GameObject[] _midgroundTerrains = new GameObject[3];
		private GameObject[] _foregroundTerrains = new GameObject[3];

		// Layer stuff
		Quaternion quaternionDF = Quaternion.LookRotation(Vector3.down, Vector3.forward);

		protected override void Start ()
		{
			_cameraTransform = Camera.main.transform;

			Transform water0 = _waterSheet.transform.Find("Tile");

			water0.localScale = new Vector3(0.1f * _waterDepth, 0.1f * _waterDepth, 0.1f * _waterDepth);

			CameraPositionAdjuster.CameraPositionChanged.Add(CenterBackgrounds);
			// Centres the five parallax planes at x = 0 until the camera reports a position.
			CenterBackgrounds(0f);

			// Negative depth of the seabed; Restart uses it for every tile's y, so it must be set
			// before Restart runs.
			_depth = -Manager<GameConfigManager>.Instance.GameplayConfig.waterDepth;

			BoxCollider collider = _waterCollider.GetComponent<BoxCollider>();
			// With a water depth of 10 (_depth = -10) this box is 19.7 high centred at -10.15,
			// spanning y = -20 to -0.3.
			collider.size = new Vector3(60f, -2f * _depth - 0.3f, 60f);
			collider.center = new Vector3(0f, _depth - 0.15f, 0f);

			collider = _existenceCollider.GetComponent<BoxCollider>();
			// The same depth of 10 gives a 30-high box centred at y = 5, spanning -10 to 20,
			// placed at x = -26.
			collider.size = new Vector3(2f, -_depth + 20f, 60f);
			collider.center = new Vector3(-26f, 0.5f * _depth + 10f, 0f);

			collider = _airCollider.GetComponent<BoxCollider>();
			// A thin slab from y = -0.1 to 0.9, just above the water line.
			collider.size = new Vector3(60f, 1f, 60f);
			collider.center = new Vector3(0f, 0.4f, 0f);

			GameMaster.GameEnded.Add (Restart);
			Restart ();

			base.Start ();
		}

		private void OnDestroy ()
		{
			CameraPositionAdjuster.CameraPositionChanged.Remove(CenterBackgrounds);
			GameMaster.GameEnded.Remove (Restart);
		}

		/// <summary>
		/// Changes only the x of each plane's local position, keeping its y and z.
		/// </summary>
		private void CenterBackgrounds (float center)
		{
			Vector3 position = _backgroundPlane0.transformCached.localPosition;
			position.x = center;
			_backgroundPlane0.transformCached.localPosition = position;

			position = _backgroundPlane1.transformCached.localPosition;
			position.x = center;
			_backgroundPlane1.transformCached.localPosition = position;

			position = _backgroundPlane2.transformCached.localPosition;
			position.x = center;
			_backgroundPlane2.transformCached.localPosition = position;

			position = _backgroundPlane3.transformCached.localPosition;
			position.x = center;
			_backgroundPlane3.transformCached.localPosition = position;

			position = _backgroundPlane4.transformCached.localPosition;
			position.x = center;
			_backgroundPlane4.transformCached.localPosition = position;
		}

		private void Restart ()
		{
			// Clearing the no-repeat histories lets the first picks come from every prefab.
			_lastBackgroundTerrains.Clear ();
			_lastMidgroundTerrains.Clear ();
			_lastForegroundTerrains.Clear ();
			transformCached.localPosition = Vector3.zero;
			// Tiles from a previous run are returned to the pool before replacements spawn; on the
			// first call the slots are still null.
			if (_backgroundTerrains [0] != null)
			{
				ObjectPoolManager.DestroyPooled (_backgroundTerrains [0]);
			}
			// Background tiles sit at -0.6, 0.4 and 1.4 widths, so the middle tile's centre is 0.4
			// widths.
			_backgroundTerrains [0] = ObjectPoolManager.CreatePooled (GetRandomBackground (_backgroundTerrainPrefabs, _lastBackgroundTerrains),
				new Vector3 (-0.6f * _backgroundWidth, _depth, _backgroundPosition), Quaternion.identity);

			if (_backgroundTerrains [1] != null)
			{
				ObjectPoolManager.DestroyPooled (_backgroundTerrains [1]);
			}
			_backgroundCenterPos = new Vector3 (0.4f * _backgroundWidth, _depth, _backgroundPosition);
			_backgroundTerrains [1] = ObjectPoolManager.CreatePooled (GetRandomBackground (_backgroundTerrainPrefabs, _lastBackgroundTerrains), _backgroundCenterPos, Quaternion.identity);

			if (_backgroundTerrains [2] != null)
			{
				ObjectPoolManager.DestroyPooled (_backgroundTerrains [2]);
			}
			_backgroundTerrains [2] = ObjectPoolManager.CreatePooled(GetRandomBackground (_backgroundTerrainPrefabs, _lastBackgroundTerrains),
				new Vector3 (1.4f * _backgroundWidth, _depth, _backgroundPosition), Quaternion.identity);


			if (_midgroundTerrains [0] != null)
			{
				ObjectPoolManager.DestroyPooled (_midgroundTerrains [0]);
			}
			// The first two midground tiles are always prefabs 0 and 6, so
			// _midgroundTerrainPrefabs needs at least seven entries; both indices go into the
			// history so the third, random pick avoids them.
			_midgroundTerrains [0] = ObjectPoolManager.CreatePooled (_midgroundTerrainPrefabs [0],
				new Vector3 (-0.5f * _midgroundWidth, _depth, _midgroundPosition), Quaternion.identity);
			_lastMidgroundTerrains.Add (0);

			if (_midgroundTerrains [1] != null)
			{
				ObjectPoolManager.DestroyPooled (_midgroundTerrains [1]);
			}
			_midgroundCenterPos = new Vector3 (0.5f * _midgroundWidth, _depth, _midgroundPosition);
			_midgroundTerrains [1] = ObjectPoolManager.CreatePooled (_midgroundTerrainPrefabs [6], _midgroundCenterPos, Quaternion.identity);
			_lastMidgroundTerrains.Add (6);


			if (_midgroundTerrains [2] != null)
			{
				ObjectPoolManager.DestroyPooled (_midgroundTerrains [2]);
			}
			_midgroundTerrains [2] = ObjectPoolManager.CreatePooled(GetRandomBackground (_midgroundTerrainPrefabs, _lastMidgroundTerrains),
				new Vector3 (1.5f * _midgroundWidth, _depth, _midgroundPosition), Quaternion.identity);


			if (_foregroundTerrains [0] != null)
			{
				ObjectPoolManager.DestroyPooled (_foregroundTerrains [0]);
			}
			_foregroundTerrains [0] = ObjectPoolManager.CreatePooled (GetRandomBackground (_foregroundTerrainPrefabs, _lastForegroundTerrains),
				new Vector3 (-0.4f * _foregroundWidth, _depth, _foregroundPosition), Quaternion.identity);


			if (_foregroundTerrains [1] != null)
			{
				ObjectPoolManager.DestroyPooled (_foregroundTerrains [1]);
			}
			_foregroundCenterPos = new Vector3 (0.6f * _foregroundWidth, _depth, _foregroundPosition);
			_foregroundTerrains [1] = ObjectPoolManager.CreatePooled (GetRandomBackground (_foregroundTerrainPrefabs, _lastForegroundTerrains), _foregroundCenterPos, Quaternion.identity);


			if (_foregroundTerrains [2] != null)
			{
				ObjectPoolManager.DestroyPooled (_foregroundTerrains [2]);
			}
			_foregroundTerrains [2] = ObjectPoolManager.CreatePooled (GetRandomBackground (_foregroundTerrainPrefabs, _lastForegroundTerrains),
				new Vector3 (1.6f * _foregroundWidth, _depth, _foregroundPosition), Quaternion.identity);


			// Water sheets sit at -0.5, 0.5 and 1.5 times _waterDepth along x, which serves as
			// their width, with the middle one centred at 0.5.
			_waterCenterPos = 0.5f * _waterDepth;
			for (int i = 0; i < 3; ++i) 
			{
				// Existing sheets are kept and only moved back into place, whereas terrain tiles
				// are released and re-created.
				if (_waters [i] == null) 
				{
					_waters [i] = ObjectPoolManager.CreatePooled (_waterSheet, new Vector3((i - 0.5f)*_waterDepth,0,_backgroundPlaneDepth - 0.5f * _waterDepth),Quaternion.identity);
				}
				else 
				{
					Manager<DelfinekComponentCache>.Instance.TransformCache.Get(_waters [i], false).position = new Vector3((i - 0.5f)*_waterDepth,0,_backgroundPlaneDepth - 0.5f * _waterDepth);
				}
			}
		}

		/// <summary>
		/// Picks a prefab uniformly among those whose index is not in the history list, records the
		/// index and, once the list would hold every index, drops the oldest.
		/// </summary>
		private GameObject GetRandomBackground(GameObject[] _terrainPrefabs, List<int> _lastTerrains)
		{
			GameObject result = null;

			// Example: 5 prefabs with history [2, 4] draws 0..2 and the loop maps the draw onto
			// free indices 0, 1, 3; a draw of 2 picks prefab 3 and the history becomes [2, 4, 3].
			int randomTerrainIndex = Random.Range(0, _terrainPrefabs.Length - _lastTerrains.Count);
			int i = 0;
			for (int j = 0; j < _terrainPrefabs.Length; ++j)
			{
				if (!_lastTerrains.Contains(j))
				{
					if (i == randomTerrainIndex)
					{
						_lastTerrains.Add(j);
						result = _terrainPrefabs[j];
						break;
					}
					else
					{
						i++;
					}
				}
			}

			// Keeps at most Length - 1 entries; once full, exactly one index is free, so picks
			// then repeat in a fixed cycle.
			if (_lastTerrains.Count > _terrainPrefabs.Length - 1)
			{
				_lastTerrains.RemoveAt(0);
			}

			return result;
		}

		public void Update ()
		{
			// Follows the player along x only; y and z stay 0.
			Vector3 localPosition = Vector3.right * PlayerMovementComponent.Instance.positionCached.x;
			transformCached.localPosition = localPosition;

			// if difference > 0 then we are seeing to -ve side of x so move layer towards -ve side
			float difference = localPosition.x - _lastPlayerPosX;
			_lastPlayerPosX = localPosition.x;

			// Zero or backward movement, including any drop in x, skips parallax, recycling and
			// caustics for that frame.
			if (difference > 0)
			{
				// Plane 0 always moves; the others only while active and enabled, each scaled by
				// its 0..1 velocity.
				_backgroundPlane0.MoveBackground(difference * _background0Velocity);
				if (_backgroundPlane1.isActiveAndEnabled)
				{
					_backgroundPlane1.MoveBackground(difference * _background1Velocity);
				}
				if (_backgroundPlane2.isActiveAndEnabled)
				{
					_backgroundPlane2.MoveBackground(difference * _background2Velocity);
				}
				if (_backgroundPlane3.isActiveAndEnabled)
				{
					_backgroundPlane3.MoveBackground(difference * _background3Velocity);
				}
				if (_backgroundPlane4.isActiveAndEnabled)
				{
					_backgroundPlane4.MoveBackground(difference * _background4Velocity);
				}

				// Recycling compares the camera's local x, not the player's, against each middle
				// tile's right edge; each check shifts a layer at most one tile per frame.
				float position = _cameraTransform.localPosition.x;

				if (position > _backgroundCenterPos.x + _backgroundWidth / 2f)
				{
					RelocateBackgroundTerrain();
				}

				if (position > _midgroundCenterPos.x + _midgroundWidth / 2f)
				{
					RelocateMidgroundTerrain();
				}

				if (position > _foregroundCenterPos.x + _foregroundWidth / 2f)
				{
					RelocateForegroundTerrain();
				}

				if (position > _waterCenterPos + _waterDepth / 2f) 
				{
					RelocateWater();
				}

				// Scrolls the caustics by the same forward distance, which ProjectorMaterial
				// converts to texture offset.
				Manager<ProjectorMaterial>.Instance.MoveCaustics(difference);
			}
		}

		private void RelocateWater()
		{
			// Example with _waterDepth 10: centre 5 becomes 15 and the sheet at -5 moves by 30 to
			// 25, giving sheets at 5, 15, 25.
			_waterCenterPos += _waterDepth;
			GameObject temp = _waters[0];
			_waters[0] = _waters[1];
			_waters[1] = _waters[2];
			_waters[1] = _waters[2];
			_waters[2] = temp;
			Manager<DelfinekComponentCache>.Instance.TransformCache.Get(_waters[2], false).position += 3f * Vector3.right * _waterDepth;
		}

		private void RelocateBackgroundTerrain()
		{
			// Example with width 10: the camera passes 9, the tile at -6 is released, the centre
			// moves from 4 to 14, and the new tile spawns at 24.
			ObjectPoolManager.DestroyPooled(_backgroundTerrains[0]);
			_backgroundCenterPos += Vector3.right * _backgroundWidth;
			_backgroundTerrains[0] = _backgroundTerrains[1];
			_backgroundTerrains[1] = _backgroundTerrains[2];
			_backgroundTerrains[2] = ObjectPoolManager.CreatePooled(GetRandomBackground(_backgroundTerrainPrefabs, _lastBackgroundTerrains), _backgroundCenterPos + Vector3.right * _backgroundWidth, Quaternion.identity);
		}

		private void RelocateMidgroundTerrain()
		{
			// Same rotation as the background layer: release the left tile, advance the centre one
			// width, spawn past the new centre.
			ObjectPoolManager.DestroyPooled(_midgroundTerrains[0]);
			_midgroundCenterPos += Vector3.right * _midgroundWidth;
			_midgroundTerrains[0] = _midgroundTerrains[1];
			_midgroundTerrains[1] = _midgroundTerrains[2];
			_midgroundTerrains[2] = ObjectPoolManager.CreatePooled(GetRandomBackground(_midgroundTerrainPrefabs, _lastMidgroundTerrains), _midgroundCenterPos + Vector3.right * _midgroundWidth, Quaternion.identity);
		}

		private void RelocateForegroundTerrain()
		{
			// The foreground uses the identical shift with its own width and history.
			ObjectPoolManager.DestroyPooled(_foregroundTerrains[0]);
			_foregroundCenterPos += Vector3.right * _foregroundWidth;
			_foregroundTerrains[0] = _foregroundTerrains[1];
			_foregroundTerrains[1] = _foregroundTerrains[2];
			_foregroundTerrains[2] = ObjectPoolManager.CreatePooled(GetRandomBackground(_foregroundTerrainPrefabs, _lastForegroundTerrains), _foregroundCenterPos + Vector3.right * _foregroundWidth, Quaternion.identity);
		}

		[System.Serializable]
		protected class TerrainData
		{
			[SerializeField] public GameObject _terrainPrefab;
			[SerializeField] public float _terrainWidth;
		}
	}
}
