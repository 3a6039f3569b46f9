/*
 * Quest completed by starting games with boosters, counting boosters across games up to a target
 * read from the quest's param. Init parses the target once and subscribes to booster game starts,
 * and RemoveHandlers unsubscribes. Each start with boosters adds their count and, half a second
 * later, reports progress or completion through the notification label.
 */
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    [System.Serializable]
    public class QuestBooster : QuestWithAwardImplementation
    {
        [SerializeField] private int _boostersRequired;
        [SerializeField] private int _boostersUsed;

        public override void Init(QuestSpecification specification)
        {
            // The _initialised guard keeps the target from being reparsed on later Init calls; a
            // param that is not a positive integer leaves the target unchanged.
            if (!_initialised && !string.IsNullOrEmpty(specification.param))
            {
                if (int.TryParse(specification.param, out var boostersRequired) && boostersRequired > 0)
                {
                    _boostersRequired = boostersRequired;
                }

                _initialised = true;
            }

            BoostersManager.GameStartedWithBoosters.Add(OnGameStartedWithBoosters);
            
            base.Init(specification);
        }

        public override void RemoveHandlers()
        {
            BoostersManager.GameStartedWithBoosters.Remove(OnGameStartedWithBoosters);
            
            base.RemoveHandlers();
        }

        private void OnGameStartedWithBoosters(List<Booster> obj)
        {
            _boostersUsed += obj.Count;
            // Clamped to the target so progress never reads above the goal; for example, target 3
            // and 2 used, plus 2 boosters, gives 3.
            _boostersUsed = Mathf.Min(_boostersUsed, _boostersRequired);

            if (obj.Count > 0)
            {
                // A start with no boosters shows nothing.
                Timer.InvokeDelayed(0.5f, UpdateQuest);
            }
        }

        private void UpdateQuest()
        {
            if (_boostersUsed >= _boostersRequired)
            {
                Completed();
                
                NotificationLabel.Instance.ShowNotification(ToString(), LocalizationManager.GetLocalizedText("Completed"));
            }
            else
            {
                NotificationLabel.Instance.ShowNotification(ToString(), "{0}/{1}", _boostersUsed, _boostersRequired);
            }
        }

        public override int GoalProgress => _boostersRequired;
        
        public override int CurrentProgress => _boostersUsed;
        
        public override string ToString()
        {
            return LocalizationManager.GetLocalizedText(Specification.descriptionCode);
        }
    }
}
