/*
 * Starts game center sign-in shortly after this object wakes.
 */
using UnityEngine;
using System.Collections;
using Zalvevex.Common;

namespace Zalvevex.Common
{
    public class GameCenterInit : MonoBehaviour
    {
        public void Awake()
        {
            StartCoroutine(Authenticate());
        }
        IEnumerator Authenticate()
        {
            // Waits 0.1 s, so authentication runs after Awake rather than inside it.
            yield return new WaitForSeconds(0.1f);
            Manager<GameCenterManager>.Instance.Authenticate();
        }
    }
}
