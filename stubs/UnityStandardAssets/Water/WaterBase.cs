// Stand-ins for Unity Standard Assets' water scripts WaterBase and PlanarReflection: the water's shared
// material and the per-tile render callbacks, which have nothing to draw here.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;

        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
        }
    }

    public class PlanarReflection : MonoBehaviour
    {
        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
        }
    }
}
