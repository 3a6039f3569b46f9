/*
 * Handles a gold rush shard pickup. On its first collection it hides its mesh, plays its sound,
 * reports its position to GoldRushManager, and removes itself half a second later.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    class GoldRushShard : Pickup
    {
        [SerializeField]
        protected GameObject _mesh;

        private bool _collected;
        private AudioSource _audioSource;

        protected override void Awake()
        {
            base.Awake();

            _audioSource = GetComponent<AudioSource>();
            priority = 999;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            _mesh.SetActive(true);
            // Reset on enable so a reused shard can be collected again.
            _collected = false;
        }

        public override bool Collect()
        {
            // A repeat collection returns false and does not report the shard a second time.
            if (!_collected)
            {
                Timer.InvokeDelayed(0.5f, Delete);
                _mesh.SetActive(false);
                _audioSource.Play();
                _collected = true;

                Manager<GoldRushManager>.Instance.CollectShard(transformCached.localPosition);
                return true;
            }

            return false;
        }

        void Delete()
        {
            Manager<ObjectManager>.Instance.RemoveObject(this);
        }
    }
}
