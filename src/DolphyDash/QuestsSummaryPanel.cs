/*
 * Plays the end-of-run summary of completed quests as one DOTween sequence. For each quest, it
 * shows the quest element, checks it, awards it, bumps the coins label and appends LevelPanel's
 * star tween. When a star completes a level, playback pauses and pushes the rewards panel, then
 * resumes on LevelUpRewardPanel.RewardsClosed. The skip button or Escape speeds the sequence up to
 * 100x, which also suppresses the coin fly-out. Open builds and starts the sequence, and Close
 * hides the panel and destroys the created elements.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Zalvevex.Common;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Zalvevex.DolphyDash
{
    public class QuestsSummaryPanel : Zalvevex.Common.Base
    {
        [SerializeField] Transform _questsContainer;
        [SerializeField] Button _nextButton;
        [SerializeField] LevelPanel _levelPanel;
        [SerializeField] GameObject _questElementPrefab;
        List<GameObject> _elements;
		[SerializeField] Transform _coinsLabel;
		[SerializeField] Button _skipTweenButton;
        [SerializeField] LevelUpRewardPanel _levelUpRewards;

		Sequence _tweenSequence;

        protected override void Awake()
        {
            base.Awake();

            // When the rewards panel closes, the paused summary sequence resumes.
            LevelUpRewardPanel.RewardsClosed.Add(OnRewardsClosed);
        }
        public void Open(UnityAction backButtonCallback)
        {
            gameObjectCached.SetActive(true);

            // The stars must be set from the stored level before CreateSequence queues star
            // tweens, because AddStarTween needs LevelPanel's counts.
            _levelPanel.SetLevel(DolphyDashQuestManager.Instance.Level);

            // The old listeners are cleared first, so repeated calls to Open do not stack
            // callbacks.
            _nextButton.onClick.RemoveAllListeners();
            _nextButton.onClick.AddListener(backButtonCallback);

			SetSkipTweenButton();

            CreateSequence();
			_tweenSequence.timeScale = 1.0f;
			_tweenSequence.Play();
        }
		void SetSkipTweenButton()
		{
			if (_skipTweenButton != null)
			{
				// The hardware back button stays off while the summary animates. FastForwardTween
				// or the end of the sequence turns it back on.
				HardwareButton.IsActive = false;
				_skipTweenButton.onClick.RemoveAllListeners();
				_skipTweenButton.onClick.AddListener(FastForwardTween);
				_skipTweenButton.gameObject.SetActive(true);
			}
		}
		private void FastForwardTween()
		{
			// At 100x the rest plays almost instantly, but every callback still fires in order, so
			// the awards are still given.
			_tweenSequence.timeScale = 100.0f;
			HardwareButton.IsActive = true;
		}
        void CreateSequence()
        {
            _elements = new List<GameObject>();

            bool levelChanged;
            Sequence seq = DOTween.Sequence();
            foreach (QuestImplementation completedQuest in DolphyDashQuestManager.Instance.QuestsCompletedInRun)
            {
                GameObject newElement = Instantiate(_questElementPrefab);
                CompletedQuestElement script = newElement.GetComponent<CompletedQuestElement>();
                _elements.Add(newElement);

                // Each lambda captures that iteration's quest and script, so every step acts on
                // its own element.
                seq.AppendCallback(()=> { script.Show(completedQuest, _questsContainer); });
                seq.Append(newElement.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f, 5, 0.2f));
                seq.AppendCallback(() => { script.Checkmark.gameObject.SetActive(true); });
                seq.Append(script.Checkmark.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.3f, 5, 0.2f));
                seq.AppendCallback(() => {
					DolphyDashQuestManager.Instance.AwardGiven(completedQuest);
					// The coin fly-out plays only at normal speed. A fast-forwarded run still
					// calls AwardGiven.
					if (_tweenSequence.timeScale == 1.0f)
						CurrencyAnimation.Instance.CurrencyAdded((completedQuest as QuestWithAwardImplementation).GetAwardAmount(), script.transform.Find("OtherInfo").Find("RewardsPanel").transform.position, AnalyticsManager.CurrencyType.Soft);
					});
                seq.Append(_coinsLabel.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1f, 5, 0.2f));
                // AddStarTween updates LevelPanel's counters while this loop builds the sequence,
                // so levelChanged tells whether this quest's star completes a level.
                seq.Append(_levelPanel.AddStarTween(out levelChanged));
                
                if (levelChanged)
                {
					// The pause takes effect when playback reaches this point, after the level-up
					// tween has played.
					seq.AppendCallback(LevelUpRewards);
                }
                seq.AppendInterval(0.3f);
            }

            // Runs at the end even when the sequence is fast-forwarded. It clears the given
            // awards, restores the back button and hides the skip button.
            seq.AppendCallback(() => {
                DolphyDashQuestManager.Instance.ClearGivenAwards();
				HardwareButton.IsActive = true;
				_skipTweenButton.gameObject.SetActive(false);
            });
            _tweenSequence = seq;
        }

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape fast-forwards only while the skip button is visible.
				if (_skipTweenButton.gameObject.activeInHierarchy)
				{
					FastForwardTween();
				}
			}
		}

		void LevelUpRewards()
        {
            _tweenSequence.Pause();
            _levelUpRewards.Push();
        }

        void OnRewardsClosed()
        {
            _tweenSequence.Play();
        }

        public void Close()
        {
            gameObjectCached.SetActive(false);

            // _elements stays null until the first Open.
            if (_elements != null)
                _elements.ForEach(Destroy);
        }
    }
}
