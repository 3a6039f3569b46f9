/*
 * Once, on Awake, scales the object uniformly to 300, or to 200 when UIManager.isTablet is set.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class DashParticlesScaler : MonoBehaviour
    {
        private void Awake()
        {
            this.transform.localScale = Vector3.one * (!UIManager.isTablet ? 300 : 200);
        }
    }
}
