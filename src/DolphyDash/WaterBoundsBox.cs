/*
 * In Awake, replaces only the height of the mesh's bounding box with boundsSizeY. The center and
 * the x and z sizes stay as they were.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    [RequireComponent(typeof(MeshFilter))]
    class WaterBoundsBox : MonoBehaviour
    {
        public float boundsSizeY = 1f;

        protected void Awake()
        {
            var mesh = GetComponent<MeshFilter>().mesh;
            var bounds = mesh.bounds;
            mesh.bounds = new Bounds(bounds.center, new Vector3(bounds.size.x, boundsSizeY, bounds.size.z));
        }
    }
}
