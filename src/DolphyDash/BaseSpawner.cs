/*
 * Forms the shared base of object spawners. The static Initialise copies grid sizes, distance
 * multiplier and view range from the gameplay config into statics shared by every spawner, so it
 * must run before any spawner reads them. Init loads the spawner's prefab from Resources under
 * "Objects/" plus its name. When asked, it also subscribes to the end of manual spawning so the
 * spawner can shift its positions by the reported offset. Subclasses override SpawnObject and
 * GetFirstOccurence, whose defaults return null and 0.
 */
using System;
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{

    public abstract class BaseSpawner
    {
        protected static List<SceneObject> _objectsToDelete = new List<SceneObject>();

        [SerializeField]
        protected string _prefabName;
        [SerializeField]
        protected int _priority;

        protected GameObject _prefab;
        protected float _lastObstacleX;
        private bool _initialised;

        protected static float _gridX;
        protected static float _gridY;
        protected static float _distanceMultiplier;
        protected static float _viewRange;

        protected static float _obstaclesOffset;

        public abstract void GoldRushStarted();

        public virtual void Init(bool attachEvents = false)
        {
            // The offset is static, so each Init resets it for all spawners, not only this one.
            _obstaclesOffset = 0f;

            // If no resource has that name, Resources.Load returns null and so does the cast.
            _prefab = (GameObject)Resources.Load("Objects/" + _prefabName);

            if(attachEvents)
                ObjectManager.ManualSpawningEnded.Add(ManualSpawningEnded);
        }

        public static void Initialise()
        {
            _gridX = GameConfigManager.Instance.GameplayConfig.gridX;
            _gridY = GameConfigManager.Instance.GameplayConfig.gridY;
            _distanceMultiplier = GameConfigManager.Instance.GameplayConfig.distanceMultiplier;
            _viewRange = Consts.GameplayParameters.viewRange;
        }

        protected void ManualSpawningEnded(float obstaclesOffset)
        {
            // Shifts this spawner's track forward. For example, a last obstacle at 40 with offset
            // 12 becomes 52.
            _lastObstacleX += obstaclesOffset;
            _obstaclesOffset = obstaclesOffset;
        }

        public virtual GameObject SpawnObject(float maxDistanceX)
        {
            return null;
        }

        public string GetPrefabName()
        {
            return _prefabName;
        }

        public virtual int GetFirstOccurence()
        {
            return 0;
        }

        protected enum AnchorType
        {
            WaterSurface,
            WaterBottom
        }

        [Serializable]
        protected struct AnchorPoint
        {
            public AnchorType anchor;
            public float distance;
        }
    }

}
