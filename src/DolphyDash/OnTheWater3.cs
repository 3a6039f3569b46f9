/*
 * Makes an object bob on the water each frame. Its height is a sum of four sine waves driven by
 * its world x and z position and the shared water time. If rotation is set, it is also tilted to
 * match the slope of the first wave.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zalvevex.DolphyDash
{
    class OnTheWater3 : Common.Base
    {
        [SerializeField] protected Material _oceanMaterial;
        protected Vector4 _wavesSpeed = new Vector4(50f, 10f, 20f, 30f);
        protected Vector4 _wavesStrength = new Vector4(2, 4, 0.5f, 0.5f);
        protected Vector4 _wavesLength = new Vector4(0.25f, 0.1f, 0.3f, 0.2f);

        public float height;
        public bool rotation = true;

        public void Update()
        {
            var vec1 = new Vector4(1, 0, 2, 1);
            var vec2 = new Vector4(0, 1, 1, 2);
            var currPos = transformCached.position;
            // Each component of offset is one wave's phase. vec1 and vec2 weight x and z for that
            // wave, the result is scaled by the wave's length, and time multiplied by its speed is
            // added.
            var offset = Vector4.Scale(currPos.x * vec1 + currPos.z * vec2, _wavesLength) + WaterManager.WaterTime * _wavesSpeed;
            // The weighted sine sum is quartered and added to height. With strengths 2, 4, 0.5 and
            // 0.5, the object stays within 1.75 of height.
            currPos.y = Vector4.Dot(new Vector4(Mathf.Sin(offset.x), Mathf.Sin(offset.y), Mathf.Sin(offset.z), Mathf.Sin(offset.w)),
                               _wavesStrength) * 0.25f + this.height;
            this.transformCached.position = currPos;
            if (this.rotation)
            {
                // dy is the x-derivative of the first wave term only, so the other three waves do
                // not affect the tilt.
                var dy = 0.25F * this._wavesStrength.x * Mathf.Cos(offset.x) * vec1.x * this._wavesLength.x;
                // Crossing forward with the tangent (1, dy, 0) gives (-dy, 1, 0), an upward normal
                // that leans against the slope.
                var normal = Vector3.Cross(new Vector3(0F, 0F, 1F), new Vector3(1F, dy, 0F));
                this.transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
            }
        }
    }
}
