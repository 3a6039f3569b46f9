/*
 * Drives the panel that offers a rewarded video beside the quest list. When DolphyDashQuestManager
 * reports the maximum quest count, it shows the swap offer, whose ad button toggles swap mode on
 * the owning QuestsPanel. Otherwise it shows a countdown to the next random quest, plus a video
 * button for an extra quest when an ad is ready. QuestsPanel must call Setup before any button is
 * used, because the handlers call back into it. Ad close and disappear events re-run the layout,
 * and a quest swap leaves swap mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zalvevex.DolphyDash
{
    using System;
    using Common;
    using Common.GUI;

    public class QuestsCounterPanel : Base
    {
        [SerializeField]
        protected TextMeshProUGUI _header;

        [SerializeField]
        protected GameObject _timerPanel;

        [SerializeField]
        protected GameObject _adPanel;

        [SerializeField]
        protected GameObject _textOr;

        [SerializeField]
        protected TextMeshProUGUI _textSwap;

        [SerializeField]
        protected Button _adButton;

        [SerializeField]
        protected GameObject _videoImage;

        [SerializeField]
        protected GameObject _closeImage;

        protected Counter _counter;

        private bool _isInSwapMode;
        private QuestsPanel _questsPanel;


        const string ReplaceMissionLoccode = "replace_mission";
        const string ChooseMissionToReplaceLoccode = "choose_mission_to_replace";

        protected override void Awake()
        {
            base.Awake();
            _counter = GetComponentInChildren<Counter>(true);
            QuestManager.QuestSwapped.Add(EndSwapMode);

            AdController.AdvertisementClosed.Add(Refresh);
            AdController.AdvertisementDisappeared.Add(Refresh);
        }

        /// <summary>
        /// Resets swap mode to off on each call. QuestsPanel.UpdateQuests calls this after every
        /// reload, so a list refresh also clears the toggle state.
        /// </summary>
        public void Setup(QuestsPanel panel)
        {
            _questsPanel = panel;
            _isInSwapMode = false;
            ShowSwapPanel(DolphyDashQuestManager.Instance.IsMaxQuestNumber());
        }

        private void Refresh()
        {
            ShowSwapPanel(DolphyDashQuestManager.Instance.IsMaxQuestNumber());
        }

        public void ShowSwapPanel(bool show)
        {
            if (show)
            {
                SetupSwapPanel();
            }
            else
            {
                SetupGetNextQuestPanel();
            }
        }

        private void SetupSwapPanel()
        {
            // With an ad ready, the panel shows the swap text and the ad button, which toggles
            // swap mode. Without one, the header, swap text, timer and ad panels are all hidden,
            // so no swap is offered.
            if (AdController.Instance.IsAdReady(AdProvider.AdType.VideoNonSkipable, AdPlacements.RewardedAward.ToString()))
            {
                AnalyticsManager.Instance.AdOffer(true, AdController.Instance.CurrentProvider.ToString(), "ChangeQuest", null);
                _timerPanel.SetActive(false);
                _adPanel.SetActive(true);
                _textSwap.gameObject.SetActive(true);
                _textOr.SetActive(false);
                _videoImage.SetActive(false);
                _closeImage.SetActive(true);
                _adButton.onClick.RemoveAllListeners();
                _adButton.onClick.AddListener(ChangeSwapMode);
                _header.gameObject.SetActive(true);
                SetButtonSprite();
                SetSwapLabel();
            }
            else
            {
                //hide whole panel
                _textSwap.gameObject.SetActive(false);
                _timerPanel.SetActive(false);
                _adPanel.SetActive(false);
                _header.gameObject.SetActive(false);
            }
        }

        private void SetupGetNextQuestPanel()
        {
            // On this path the timer always shows. When an ad is ready, the ad button requests an
            // extra quest for watching a video.
            if (AdController.Instance.IsAdReady(AdProvider.AdType.VideoNonSkipable, AdPlacements.RewardedAward.ToString()))
            {
                AnalyticsManager.Instance.AdOffer(true, AdController.Instance.CurrentProvider.ToString(), "NewQuest", null);
                _timerPanel.SetActive(true);
                _adPanel.SetActive(true);
                _textOr.SetActive(true);
                _videoImage.SetActive(true);
                _closeImage.SetActive(false);
                _textSwap.gameObject.SetActive(false);

                _adButton.onClick.RemoveAllListeners();
                _adButton.onClick.AddListener(NextQuestButtonClicked);
            }
            else
            {
                _timerPanel.SetActive(true);
                _adPanel.SetActive(false);
                _textSwap.gameObject.SetActive(false);
            }

            _header.gameObject.SetActive(true);
            UpdateCounter();
        }

        private void NextQuestButtonClicked()
        {
            DolphyDashQuestManager.Instance.GetNextQuestForVideo();
        }

        /// <summary>
        /// Asks QuestsPanel to show or hide the per-row swap buttons, then flips the flag and
        /// updates the icon and label to the new state.
        /// </summary>
        private void ChangeSwapMode()
        {
            if (_isInSwapMode)
            {
                _questsPanel.EndSwapMode(false);
            }
            else
            {
                _questsPanel.StartSwapMode();
            }

            _isInSwapMode = !_isInSwapMode;
            SetButtonSprite();
            SetSwapLabel();
        }

        private void SetSwapLabel()
        {
            // When swap mode is off this shows the replace prompt; when it is on, the
            // choose-a-mission prompt.
            _textSwap.SetText(LocalizationManager.GetLocalizedText(!_isInSwapMode ? ReplaceMissionLoccode : ChooseMissionToReplaceLoccode));
        }

        private void SetButtonSprite()
        {
            // The two icons are exclusive: close while in swap mode, video otherwise.
            _closeImage.SetActive(_isInSwapMode);
            _videoImage.SetActive(!_isInSwapMode);
        }

        /// <summary>
        /// Runs through QuestManager.QuestSwapped. It resets the toggle and hides the row buttons;
        /// the success flag is not read, and QuestsPanel receives false on this path.
        /// </summary>
        private void EndSwapMode(bool success)
        {
            _isInSwapMode = false;
            _questsPanel.EndSwapMode(false);
            SetButtonSprite();
            SetSwapLabel();
        }

        /// <summary>
        /// At the maximum quest count the counter stops and this whole object is hidden. Otherwise,
        /// if by UnbiasedTime the next random quest time has not yet passed, the counter counts to
        /// one second after it and is given QuestsPanel.UpdateQuests, and the object is shown. If
        /// that time has already passed, the counter only stops.
        /// </summary>
        private void UpdateCounter()
        {
            if (_counter != null)
            {
                if (DolphyDashQuestManager.Instance.IsMaxQuestNumber())
                {
                    _counter.Off();
                    this.gameObjectCached.SetActive(false);
                }
                else
                {
                    DateTime nextRandomQuestTime = DolphyDashQuestManager.Instance.NextRandomQuestTime();

                    if (nextRandomQuestTime >= UnbiasedTime.Instance.Now())
                    {
                        _counter.Set(nextRandomQuestTime.AddSeconds(1), false);

                        _counter.On(_questsPanel.UpdateQuests);
                        this.gameObjectCached.SetActive(true);
                    }
                    else
                    {
                        _counter.Off();
                    }
                }
            }
        }
    }
}
