/*
 * Finds the camera on the object named UICamera on first access and caches it, so the scene search
 * repeats only while the cache is null.
 */
using UnityEngine;
using Zalvevex.Common;
using UnityEngine.Serialization;

namespace Zalvevex.DolphyDash
{
    public class CameraManager : Manager<CameraManager>
    {
        private Camera _UICamera;
        public Camera UICamera
        {
            get
            {
                if (_UICamera == null)
                {
                    _UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
                }

                return _UICamera;
            }
        }
    }
}
