/*
 * Sends the input key with value 1 to the server through NetworkLink whenever the Button on this
 * object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class InputButton : MonoBehaviour
    {
        private const string KEY_INPUT = "input";

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(HandleInput);
        }

        private void HandleInput()
        {
            NetworkLink.SendClientToServer(KEY_INPUT, 1f);
        }
    }
}
