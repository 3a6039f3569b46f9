/*
 * Steps the player through level-up rewards one tap at a time. On open, it looks up the reward
 * config for the current level, sorts skin rewards into one queue and all other rewards into
 * another, shows the level card and starts the tap-to-continue tween. A tap counts only after that
 * tween completes. Each tap closes all three cards and then shows every queued skin at once, or
 * failing that the next single reward, which it grants through RewardManager. When both queues are
 * empty, the tap stops the sound, raises RewardsClosed and pops the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class LevelUpRewardPanel : Panel
    {
        /// <summary>
        /// A static event, so other panels such as QuestsSummaryPanel can resume their own flow
        /// once the rewards are dismissed.
        /// </summary>
        public static BetterEvent RewardsClosed = new BetterEvent(10);

        [SerializeField]
        private LevelUpRewardLevel _level = null;
        [SerializeField]
        private LevelUpRewardSkins _skins = null;
        [SerializeField]
        private LevelUpRewardReward _reward = null;
        [SerializeField]
        private Transform _tapToContinueText = null;

        private Tween _tapToContinueTween = null;
        private Button _continueButton = null;
        /// <summary>
        /// Set only when the tap-to-continue tween finishes, so taps made during an animation are
        /// ignored.
        /// </summary>
        private bool _buttonActive;

        private readonly Queue<Reward> _rewards = new Queue<Reward>();
        private readonly Queue<Reward> _skinsUnlocked = new Queue<Reward>();

        void Awake()
        {
            _continueButton = GetComponent<Button>();
            _continueButton.onClick.AddListener(ProgressRewards);
            // From() scales the text up from 0 to its current size. Turning off auto-kill and
            // pausing the tween keep it reusable through Restart, and its OnComplete is what
            // enables taps.
            _tapToContinueTween = _tapToContinueText.DOScale(0, 0.7f).From().SetEase(Ease.OutBack).SetDelay(0.5f).SetAutoKill(false).Pause().OnComplete(EnableButton);
        }

        public override void OnOpen()
        {
            base.OnOpen();

            ShiningSFX.Play();
            
            _level.gameObject.SetActive(false);
            _skins.gameObject.SetActive(false);
            _reward.gameObject.SetActive(false);

            Show(DolphyDashQuestManager.Instance.Level.Level);
        
        }

        public void Show(int newLevel)
        {

            LevelRewardData? data = Manager<GameConfigManager>.Instance.LevelConfig.GetRewardForLevel(newLevel);

            if (data != null)
            {
                // Unwraps the nullable struct now that it is known to hold a value.
                var rewardData = (LevelRewardData) data;

                foreach (var reward in rewardData.Rewards)
                {
                    if (reward.type == RewardType.Skin)
                    {
                        _skinsUnlocked.Enqueue(reward);
                    }
                    else
                    {
                        _rewards.Enqueue(reward);
                    }
                }

                _level.ShowLevel(newLevel);

                _tapToContinueTween.Restart();
            }
        }

        private void EnableButton()
        {
            _buttonActive = true;
        }

        private void ProgressRewards()
        {
            if (!_buttonActive)
            {
                return;
            }

            // The flag clears before the next card appears. Each restart of the tap tween sets it
            // again when that tween completes.
            _buttonActive = false;

            _level.Close();
            _skins.Close();
            _reward.Close();

            // Skins are shown before any other reward, whatever their order in the config.
            if (_skinsUnlocked.Count > 0)
            {
                // All unlocked skins share one card, so the whole queue is passed at once and then
                // cleared instead of dequeued.
                _skins.SetSkins(_skinsUnlocked.ToArray());
                _skinsUnlocked.Clear();

                _tapToContinueTween.Restart();
            }
            else if (_rewards.Count > 0)
            {
                Reward reward = _rewards.Dequeue();
                _reward.ShowReward(reward);
                // Each non-skin reward is granted at the moment its card is shown.
                Manager<RewardManager>.Instance.AddReward(reward, RewardOrigin.LevelUp);

                _tapToContinueTween.Restart();
            }
            else
            {
                Close();
            }

        }

        void Close()
        {
            ShiningSFX.Stop();
            // Listeners are notified before the panel is popped.
            RewardsClosed.Invoke();
            Pop();
        }
    }
}
