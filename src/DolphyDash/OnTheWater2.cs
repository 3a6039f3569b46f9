/*
 * Floats the object the way OnTheWater does, but reads wave speed, strength and length from the
 * assigned ocean material once in Awake. It also negates x in the wave phase.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    class OnTheWater2 : Base
    {
        public float height;

        [SerializeField]
        protected Material _oceanMaterial;

        protected Vector4 _wavesSpeed = Vector4.zero;
        protected Vector4 _wavesStrength = Vector4.zero;
        protected Vector4 _wavesLength = Vector4.zero;

        public bool rotation = true;

        protected override void Awake()
        {
            base.Awake();

            // Without a material all three vectors stay zero, so every sine term drops out and the
            // object sits level at height, upright because dy is 0.
            if(_oceanMaterial != null)
            {
                _wavesSpeed = _oceanMaterial.GetVector("_wavesSpeed");
                _wavesStrength = _oceanMaterial.GetVector("_wavesStrength");
                _wavesLength = _oceanMaterial.GetVector("_wavesLength");
            }
        }

        public void Update()
        {
            Vector4 x = new Vector4(1, 0, 2, 1);
            Vector4 z = new Vector4(0, 1, 1, 2);

            Vector3 pos = transformCached.position;

            Vector4 param = Vector4.Scale(-pos.x * x + pos.z * z, _wavesLength) + WaterManager.WaterTime * _wavesSpeed;
            pos.y = Vector4.Dot(new Vector4(Mathf.Sin(param.x), Mathf.Sin(param.y), Mathf.Sin(param.z), Mathf.Sin(param.w)), _wavesStrength) * 0.25f + height;
            transformCached.position = pos;

            if (!rotation)
            {
                return;
            }
            else
            {
                // The negated x.x follows the chain rule for the -pos.x phase, so the slope sign
                // matches the mirrored wave; the normal is again (-dy, 1, 0).
                float dy = 0.25f * _wavesStrength.x * Mathf.Cos(param.x) * -x.x * _wavesLength.x;
                Vector3 normal = Vector3.Cross(new Vector3(0, 0, 1), new Vector3(1, dy, 0));
                transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
            }
        }
    }
}
