/*
 * Each frame sets the object's height to a sum of four sine waves, using WaterManager's shared
 * wave settings and clock. When rotation is on, it also tilts the object to match the slope of the
 * first wave.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    class OnTheWater : Base
    {
        public float height;
        public bool rotation = true;

        public void Update()
        {
            Vector4 x = new Vector4(1, 0, 2, 1);
            Vector4 z = new Vector4(0, 1, 1, 2);

            Vector3 pos = transformCached.position;

            Vector4 param = Vector4.Scale(pos.x * x + pos.z * z, WaterManager.wavesLength) + WaterManager.WaterTime * WaterManager.wavesSpeed;
            pos.y = Vector4.Dot(new Vector4(Mathf.Sin(param.x), Mathf.Sin(param.y), Mathf.Sin(param.z), Mathf.Sin(param.w)), WaterManager.wavesStrength) * 0.25f + height;
            transformCached.position = pos;

            if (!rotation)
            {
                return;
            }
            else
            {
                // dy is the x-derivative of the first wave's height term only. The cross product
                // gives the normal (-dy, 1, 0), so the object rolls about the z axis; for example,
                // dy 0.5 tilts it about 27 degrees.
                float dy = 0.25f * WaterManager.wavesStrength.x * Mathf.Cos(param.x) * x.x * WaterManager.wavesLength.x;
                Vector3 normal = Vector3.Cross(new Vector3(0, 0, 1), new Vector3(1, dy, 0));
                transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
            }
        }
    }
}
