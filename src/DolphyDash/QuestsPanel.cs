/*
 * Shows the active quests in a QuestList and keeps the counter panel in step. Every quest add or
 * remove, and every enable, reloads the list and re-runs the counter panel's Setup. Swap mode is
 * passed on to each row. When a swap ends with success, the next reload marks the last row as new.
 */
using UnityEngine;
using System.Linq;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Zalvevex.DolphyDash
{
    public class QuestsPanel : MonoBehaviour
    {
        public static BetterEvent SwapModeStarted = new BetterEvent(10);
        public static BetterEvent SwapModeEnded = new BetterEvent(10);

        [SerializeField]
        protected QuestsCounterPanel _counterPanel = null;

        [SerializeField]
        protected GameObject _noquestspanel = null;

        protected QuestList _questList;
        protected Counter _counter;
        private bool _firstUpdateAfterSwap;

        private void Awake()
        {
            _counter = _counterPanel.GetComponentInChildren<Counter>();
            QuestManager.QuestAdded += QuestsChanged;
            QuestManager.QuestRemoved += QuestsChanged;
            QuestManager.QuestSwapped.Add(EndSwapMode);
        }

        private void OnDestroy()
        {
            QuestManager.QuestAdded -= QuestsChanged;
            QuestManager.QuestRemoved -= QuestsChanged;
            QuestManager.QuestSwapped.Remove(EndSwapMode);
        }

        private void QuestsChanged(QuestImplementation q)
        {
            UpdateQuests();
        }

        private void OnEnable()
        {
            // The list is looked up on each enable, so UpdateQuests relies on OnEnable having run
            // at least once.
            _questList = GetComponentInChildren<QuestList>();
            UpdateQuests();
        }

        public void UpdateQuests()
        {
            _questList.LoadView(DolphyDashQuestManager.Instance.ActiveQuests);
            _counterPanel.Setup(this);
            
            if(_firstUpdateAfterSwap)
            {
                _firstUpdateAfterSwap = false;
                // Assumes at least one row after a successful swap, since Last throws on an empty
                // sequence.
                _questList.Elements.Last().SetAsNew();
            }

            _noquestspanel.SetActive(_questList.Elements.Count == 0);
        }

        public void StartSwapMode()
        {
            foreach(var l in _questList.Elements)
            {
                l.StartSwapMode();
            }
        }

        public void EndSwapMode(bool success)
        {
            // Only records the flag; the new badge is applied at the next UpdateQuests, not here.
            _firstUpdateAfterSwap = success;

            foreach(var l in _questList.Elements)
            {
                l.EndSwapMode();
            }
        }
    }
}
