/*
 * Opens the serialized panel when clicked and logs a highscores screen event. It does nothing if
 * panel transitions are already locked, and opens nothing if the component is disabled, no panel
 * is current, or that panel is already showing.
 */
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.GUI
{
    [RequireComponent(typeof(Button))]
    public class OpenHighscoresButton : MonoBehaviour
    {
        [SerializeField]
        protected Panel shopPanel;

        public void Start()
        {
            GetComponent<Button>().onClick.AddListener(Click);
        }

        public virtual void Click()
        {
            if (!PanelManager.TransitionsLocked)
            {
                // The lock is taken before the enabled and current-panel checks run.
                PanelManager.TransitionsLocked = true;

                if (enabled && PanelManager.Current != null && PanelManager.Current.CurrentPanel != shopPanel)
                {
                    shopPanel.Open();
                    Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.SCREEN_HIGHSCORES);   
                }
            }
        }

    }
}
