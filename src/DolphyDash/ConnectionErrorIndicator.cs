/*
 * Shows this object only when there is a connection problem. SetConnectionMessage checks
 * NetworkManager first and then RequestRunner. Unless OnlyImage is set, it activates the matching
 * label, then hides or shows the whole indicator and returns whether the connection is fine.
 */
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.Common.HttpClient;
using Zalvevex.Common.Http;

namespace Zalvevex.DolphyDash
{
    public class ConnectionErrorIndicator : MonoBehaviour
    {
        [SerializeField] protected GameObject NoInternetLabel;
        [SerializeField] protected GameObject ServerErrorLabel;
        public bool OnlyImage = true;

        private void Awake()
        {
            // Turning the component off in Awake skips the first OnEnable; the status check then
            // runs only when something enables the component later.
            enabled = false;
        }

        void OnEnable()
        {
            SetConnectionMessage();
        }

        public bool SetConnectionMessage()
        {
            HideAll();

            bool hasConnection = false;

            if (!Manager<NetworkManager>.Instance.HasNetworkConnection)
            {
                if (!OnlyImage)
                {
                    NoInternetLabel.SetActive(true);
                }
            }
            else if (!Manager<RequestRunner>.Instance.ServerRunning)
            {
                if (!OnlyImage)
                {
                    ServerErrorLabel.SetActive(true);
                }
            }
            else
            {
                hasConnection = true;
            }

            // Callers such as a list refresh can rely on the return value, while the indicator
            // shows itself only on failure.
            gameObject.SetActive(!hasConnection);
            return hasConnection;
        }

        private void HideAll()
        {
            NoInternetLabel.SetActive(false);
            ServerErrorLabel.SetActive(false);
        }
    }
}
