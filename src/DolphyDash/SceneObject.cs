/*
 * Backs spawned obstacles and pickups. Awake registers every child collider with
 * DelfinekComponentCache against this object. OnEnable resumes the animators and records the
 * object's position rect, and Pause stops the animators by setting their speed to zero. The object
 * removes itself through ObjectManager when it touches a collider on the existence layer, or after
 * Dashed spawns its destruction effects.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{

    [RequireComponent(typeof(RectTransform))]
    public class SceneObject : Base
    {
        public enum ObjectType
        {
            Obstacle,
            RocketObstacle,
            Pickup
        }

        public ObjectID objectID;

        [SerializeField]
        protected Animator[] _animators;

        [HideInInspector]
        public int priority;
        public ObjectType type;

        public Dashable isDashable;

        [SerializeField]
        protected float _additionalViewDistance = 2.0f;

        protected bool _isPaused;

        public bool wasSeen
        {
            get
            {
                // For example, with the player at x 100 and viewRange 20, objects with x below 122
                // count as seen.
                return transformCached.position.x < PlayerMovementComponent
                    .Instance.positionCached.x + Consts.GameplayParameters.viewRange + 2;
            }
        }

        public Rect positionRect { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // GetComponentsInChildren includes colliders on this object itself, so those are
            // registered too.
            var colliders = this.GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                DelfinekComponentCache.Instance.AddCollider(colliders[i], this);
            }

            DelfinekComponentCache.Instance.TransformCache.Get(gameObjectCached);
            DelfinekComponentCache.Instance.SceneObjectCache.Get(gameObjectCached);
            DelfinekComponentCache.Instance.RectTransformCache.Get(gameObjectCached);
        }

        public virtual void OnEnable()
        {
            if (_animators.Length > 0)
            {
                for (int i = 0; i < _animators.Length; i++)
                {
                    // Speed 1 undoes a speed of 0 set by Pause.
                    _animators[i].speed = 1;
                }
            }
            _isPaused = false;
        
            // The rect is taken again on each enable, so it reflects the position at that moment
            // rather than at Awake.
            positionRect = Utility.GetPositionRect(gameObjectCached);
        }

        public void OnTriggerEnter(Collider other)
        {
            var otherLayer = other.gameObject.layer;
            // Destroy obstacles after encountering existence colliders
            if (otherLayer == Consts.Layer.existenceCollider)
            {
                Manager<ObjectManager>.Instance.RemoveObject(this);
            }
        }

        public virtual void Pause()
        {
            if (_animators.Length > 0)
            {
                for (int i = 0; i < _animators.Length; i++)
                {
                    _animators[i].speed = 0;
                }
            }
            _isPaused = true;
        }

        public void Dashed(bool withSound = false)
        {
            // The position is read before RemoveObject below, so the effects spawn where the
            // object stood.
            Vector3 position = transformCached.localPosition;

            // instantiate destruction effect
            ObjectPoolManager.DestroyPooled(ObjectPoolManager.CreatePooled(Manager<DashManager>.Instance.destructionEffect, position, Quaternion.identity), 3.0f);

            if (withSound)
            {
                // A y of exactly 0 counts as below water and picks the underwater sound.
                ObjectPoolManager.DestroyPooled(ObjectPoolManager.CreatePooled(position.y > 0 ? 
                    Manager<DashManager>.Instance.destructionSFXAboveWater : Manager<DashManager>.Instance.destructionSFXBelowWater, position, Quaternion.identity), 3.0f);
            }

            Manager<ObjectManager>.Instance.RemoveObject(this);
        }
    }
}
