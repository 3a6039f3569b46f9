/*
 * Quest to collect a number of fish, either in total or within one run. Init parses the target
 * from the quest's param once and subscribes to fish pickups, plus game start and end when the
 * quest is one-run; RemoveHandlers undoes the same subscriptions. Each pickup either completes the
 * quest and announces it, or restarts a timer so only the last pickup of a burst shows a progress
 * notification. In one-run mode the count resets every game and the best run is kept as progress.
 */
using System.Collections.Generic;
using System.Globalization;
using Zalvevex.Common;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    [System.Serializable]
    public class QuestCollect : QuestWithAwardImplementation
    {
        [SerializeField] private int _collectRequired;
        
        /// <summary> Fishes collected in a specific moment </summary>
        [SerializeField] private int _collectMade;
        
        /// <summary> Maximum number of fishes collected in one run </summary>
        [SerializeField] private int _record;
        
        [SerializeField] private bool _inOneRun;

        private Timer.Task _timerTask;

        public override void Init(QuestSpecification specification)
        {
            if (!_initialised && !string.IsNullOrEmpty(specification.param))
            {
                // Format: {0}, f where 0 - int, f - factor
                // Example: 300,0.05
                var tmpParams = specification.param.Split(',');
                
                // A first value that is not a positive integer leaves the target as it was.
                if (int.TryParse(tmpParams[0], out var collectRequired) && collectRequired > 0)
                {
                    _collectRequired = collectRequired;
                }

                if (tmpParams.Length > 1)
                {
                    if (float.TryParse(tmpParams[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var factor) && factor > 0f)
                    {
                        // Adds factor per level above the quest's minimum level, truncated. For
                        // example, 300,0.05 at level 25 with minimum 5 gives 300 + (int)(20·0.05)
                        // = 301 before rounding.
                        _collectRequired += (int)((DolphyDashQuestManager.Instance.Level.Level - specification.minimumLevel) * factor);
                    }

                }
                
                _collectRequired = Utility.Round(_collectRequired, 2);
                
                _initialised = true;
            }

            // Unlike the target, the one-run flag is read from the specification on every Init,
            // and RemoveHandlers relies on it to undo the matching subscriptions.
            _inOneRun = specification.inOneRun;
            
            if (_inOneRun)
            {
                GameMaster.GameStarted.Add(GameStarted);
                GameMaster.GameEnded.Add(GameEnded);
            }
            
            PlayerScoreComponent.FishPickedUp.Add(FishPickedUp);
            
            base.Init(specification);
        }

        public override void RemoveHandlers()
        {
            if (_inOneRun)
            {
                GameMaster.GameStarted.Remove(GameStarted);
                GameMaster.GameEnded.Remove(GameEnded);
            }

            PlayerScoreComponent.FishPickedUp.Remove(FishPickedUp);
            
            base.RemoveHandlers();
        }

        private void GameStarted()
        {
            _collectMade = 0;
        }

        private void GameEnded()
        {
            // Keeps the best single run; CurrentProgress reports it in one-run mode.
            _record = Mathf.Max(_collectMade, _record);
        }

        private void FishPickedUp()
        {
            _collectMade++;

            if (_collectMade >= _collectRequired)
            {
                // Progress becomes the count that reached the goal.
                _record = _collectMade;
                Completed();

                if (_timerTask != null)
                {
                    // Cancels a pending progress message so it does not appear after the
                    // completion notice.
                    _timerTask.Abort();
                }
                
                NotificationLabel.Instance.ShowNotification(ToString(), LocalizationManager.GetLocalizedText("Completed"));
            }
            else
            {
                if (_timerTask != null)
                {
                    _timerTask.Abort();
                }

                // Debounced: each pickup cancels the previous timer, and the delay grows with the
                // label queue, e.g. 2 s when the queue is empty and 6 s with two waiting.
                _timerTask = Timer.InvokeDelayed(2 + 2 * NotificationLabel.Instance.QueueLength, ShowNotification);
            }
        }

        private void ShowNotification()
        {
            NotificationLabel.Instance.ShowNotification(ToString(), "{0}/{1}", _collectMade, _collectRequired);
        }

        public override int GoalProgress => _collectRequired;

        public override int CurrentProgress => _inOneRun ? _record : _collectMade;

        public override string ToString()
        {
            // The localized description is a format string whose {0} receives the target.
            var tmpLabel = string.Format(LocalizationManager.GetLocalizedText(Specification.descriptionCode), _collectRequired);
            if (_inOneRun)
            {
                tmpLabel+=LocalizationManager.GetLocalizedText("inOneRun");
			}

            return tmpLabel;
        }
    }
}
