/*
 * Drives the end-of-run screen: it optionally shows a quest summary first, then counts up coins,
 * level bonus, distance and total score in one DOTween sequence, and ends with either a high-score
 * fanfare or a crab animation. Initialize builds the two reusable fanfare and crab tweens once;
 * OnOpen rewinds them and chooses whether the quest panel comes before OpenScoreBox. The int
 * properties let DOTween drive the labels through getter and setter pairs. Doubling coins goes
 * through DoublePoints, which picks a path from the GAMETYPE preference, and the reward lands in
 * VideoCallBack.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Zalvevex.DolphyDash
{
    public class GameOverPanel : Zalvevex.Common.GUI.Panel
    {
        [SerializeField]
        [Header("Main Panels")]
        QuestsSummaryPanel _questsPanel;

        [SerializeField]
        GameObject _scoreBoxPanel;

        [SerializeField]
        GameObject _scorePanel;

        [Header("ScoreBox elements")]
        [SerializeField]
        TextMeshProUGUI _distance;
        [SerializeField]
        TextMeshProUGUI _coins;
        [SerializeField]
        TextMeshProUGUI _scoreCumulated;
        [SerializeField]
        TextMeshProUGUI _level;
        [SerializeField]
        Transform _distanceLabel;
        [SerializeField]
        Transform _coinsLabel;
        [SerializeField]
        Transform _levelLabel;
        [SerializeField]
        Transform _scoreCumulatedLabel;
        [SerializeField]
        ServerHighscoreList _highscoresList;
        [SerializeField]
        Button _doublePointsButton;
        [SerializeField]
        GameObject _doublePointsButtonContainer;
        [SerializeField]
        GameObject _doublePointsButtonParticle;
        [SerializeField]
        GameObject _doublePointsButtonShine;
        [SerializeField]
        NewHighscoreIndicator _newHighscoreLabel;
        [SerializeField]
        GameOverHighscoresPanel _gameOverHighscoresPanel;
        [SerializeField]
        Button _topPlayersButton;
        [SerializeField]
        Button _playButton;
        [SerializeField]
        Button _skipTweenButton;
        [SerializeField]
        Transform _headerText;
        [SerializeField]
        Image _highscoreHeaderRibbon;
        [SerializeField]
        TextMeshProUGUI _highscoreHeaderText;
        [SerializeField]
        AudioSource _trumpetsSound;
        [SerializeField]
        Transform[] _trumpets;
        [SerializeField]
        Transform _crab;

        /// <summary>
        /// Count-up sequence for the current score box; the skip button and Escape complete it, and
        /// OnClose rewinds it.
        /// </summary>
        Sequence _tweenSequence;
        /// <summary>
        /// Backing fields for the animated properties below; they hold the value currently shown,
        /// not the final score.
        /// </summary>
        int _distanceTween;
        int _levelBonusTween;
        int _scoreCumulatedTween;
        /// <summary>
        /// Quest coin count from the last score calculation, stored in OpenScoreBox.
        /// </summary>
        int _questCoinsCache;
        int _coinsTween;
        /// <summary>
        /// Built once in Initialize with auto-kill off, so it survives playback and can be rewound
        /// and replayed on every open.
        /// </summary>
        Tween _crabTween;
        Sequence _highScoreTween;

        const float NumbersTweenDuration = .5f;
        const float PunchScaleTweenDuration = .2f;

        /// <summary>
        /// Each setter writes both the backing field and the label, so DOTween.To can animate the
        /// number through the getter and setter pair.
        /// </summary>
        int Distance
        {
            get
            {
                return _distanceTween;
            }
            set
            {
                _distance.SetText("{0}m", value);
                _distanceTween = value;
            }
        }

        int LevelBonus
        {
            get
            {
                return _levelBonusTween;
            }
            set
            {
                _levelBonusTween = value;
                _level.SetText("+{0}%", value);
            }
        }

        int ScoreCumulated
        {
            get
            {
                return _scoreCumulatedTween;
            }
            set
            {
                _scoreCumulatedTween = value;
                _scoreCumulated.SetText("{0}", value);
            }
        }

        int Coins
        {
            get
            {
                return _coinsTween;
            }
            set
            {
                _coinsTween = value;
                _coins.SetText("{0}", value);
            }
        }

        public override void Initialize(Zalvevex.Common.GUI.PanelManager manager)
        {
            base.Initialize(manager);

            // Cached here so the reward paths can switch the button's attention effect off without
            // looking it up again.
            _doublePointsAttentionButton = _doublePointsButton.GetComponent<AttentionButton>();

            // Wires the double-coins click once here; ShowDoubleButton rewires it for each run.
            DoublePointsAppendCallback();
            SetTopPlayersButton();

            // Fanfare timeline: the header shrinks over 0.4s, the ribbon and text fade in from
            // zero alpha at 0.3s, and the trumpets start at 0.5s. Trumpets with index k mod 4
            // slide in from local x 100 at 0.5 + 0.2k and shake until 0.5 + 3.3 = 3.8s, so every
            // shake ends together; k=3 starts at 1.1 and shakes for 2.7s. Music returns at 4.2s.
            // The sequence is paused and not auto-killed so it can be reused.
            _highScoreTween = DOTween.Sequence()
                .Append(_headerText.DOScale(0, .4f))
                
                .Insert(.3f, _highscoreHeaderText.DOFade(0, .5f).From())
                .Insert(.3f, _highscoreHeaderRibbon.DOFade(0, .5f).From())
                
                .InsertCallback(.5f, PlayTrumpetsSound)
                .Insert(.5f + PunchScaleTweenDuration * 0, _trumpets[0].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 0, _trumpets[0].DOShakeScale(3.3f - PunchScaleTweenDuration * 0, 1, 10, 90, true))

                .Insert(.5f + PunchScaleTweenDuration * 1, _trumpets[1].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 1, _trumpets[1].DOShakeScale(3.3f - PunchScaleTweenDuration * 1, 1, 10, 90, true))

                .Insert(.5f + PunchScaleTweenDuration * 2, _trumpets[2].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 2, _trumpets[2].DOShakeScale(3.3f - PunchScaleTweenDuration * 2, 1, 10, 90, true))  

                .Insert(.5f + PunchScaleTweenDuration * 3, _trumpets[3].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 3, _trumpets[3].DOShakeScale(3.3f - PunchScaleTweenDuration * 3, 1, 10, 90, true))

                .Insert(.5f + PunchScaleTweenDuration * 0, _trumpets[4].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 0, _trumpets[4].DOShakeScale(3.3f - PunchScaleTweenDuration * 0, 1, 10, 90, true))

                .Insert(.5f + PunchScaleTweenDuration * 1, _trumpets[5].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 1, _trumpets[5].DOShakeScale(3.3f - PunchScaleTweenDuration * 1, 1, 10, 90, true))

                .Insert(.5f + PunchScaleTweenDuration * 2, _trumpets[6].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 2, _trumpets[6].DOShakeScale(3.3f - PunchScaleTweenDuration * 2, 1, 10, 90, true))

                .Insert(.5f + PunchScaleTweenDuration * 3, _trumpets[7].DOLocalMove(Vector3.right * 100, .4f).From())
                .Insert(.5f + PunchScaleTweenDuration * 3, _trumpets[7].DOShakeScale(3.3f - PunchScaleTweenDuration * 3, 1, 10, 90, true))
                .InsertCallback(4.2f, FadeInMusic)
                .SetAutoKill(false)
                .Pause();

            // Played instead of the fanfare when the total is not a high score.
            _crabTween = _crab.DORotate(Vector3.zero, .5f)
                .Pause()
                .SetAutoKill(false);

            // Hidden at start; TopPlayersClicked only toggles views if something shows this button
            // again.
            _topPlayersButton.gameObject.SetActive(false);
        }
        /// <summary>
        /// Turns off the global hardware-button handling while the count-up runs. FastForwardTween
        /// or the last callback of the sequence turns it back on.
        /// </summary>
        void SetSkipTweenButton()
        {
            if (_skipTweenButton != null)
            {
                Zalvevex.Common.HardwareButton.IsActive = false;
                _skipTweenButton.onClick.RemoveAllListeners();
                _skipTweenButton.onClick.AddListener(FastForwardTween);
                _skipTweenButton.gameObject.SetActive(true);
            }
        }

        void FastForwardTween()
        {
            // Completing with callbacks fires every pending AppendCallback, so ShowNewHighscore
            // and the game-over ad record still run when the player skips.
            _tweenSequence.Complete(true);
            _skipTweenButton.gameObject.SetActive(false);
            Zalvevex.Common.HardwareButton.IsActive = true;
        }

        public override void OnOpen()
        {
            base.OnOpen();

            // Reset the reusable tweens to their start state before a new run's results are shown.
            _highScoreTween.Rewind(true);
            _crabTween.Rewind(true);

            _gameOverHighscoresPanel.Init();

            // With quests finished this run, the summary panel opens first and calls OpenScoreBox
            // when it closes; otherwise the score box opens at once.
            if (DolphyDashQuestManager.Instance.QuestsCompletedInRun.Count > 0)
            {
                _scoreBoxPanel.SetActive(false);
                _questsPanel.Open(OpenScoreBox);
            }
            else
            {
                OpenScoreBox();
            }
            Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.ScreenVisit("GameOver", null);
        }

        public override void OnClose()
        {
            base.OnClose();
            _tweenSequence.Rewind(true);
            _highScoreTween.Rewind(true);
            // Restores music in case the panel closes while the fanfare has it faded out.
            Zalvevex.Common.Manager<SoundManager>.Instance.FadeInMusic(PunchScaleTweenDuration);
        }

        /// <summary>
        /// Main entry for the score box: it resets the labels to 0, calculates the final score,
        /// starts the count-up and shows the skip button, in that order.
        /// </summary>
        void OpenScoreBox()
        {
            TutorialManager.TutorialEvent.Invoke("EndGameWindowOpened");

            _questsPanel.Close();

            RefreshHighscores();

            ResetTweenProperties();

            _newHighscoreLabel.gameObject.SetActive(false);
            _scoreBoxPanel.SetActive(true);
            _scorePanel.SetActive(true);

            // While the score view is shown, the play button takes hardware input and the
            // top-players button does not; TopPlayersClicked flips this.
            _topPlayersButton.GetComponent<Zalvevex.Common.HardwareButton>().enabled = false;
            _playButton.GetComponent<Zalvevex.Common.HardwareButton>().enabled = true;

            CumulativeScore cscore = ScoreCalculator.CalculateFinalScore();

            _questCoinsCache = cscore.CoinsFromQuests;

            ShowAnimatedScoreSequence(cscore);
            SetSkipTweenButton();
        }

        void RefreshHighscores()
        {
            _highscoresList.Refresh();
            _gameOverHighscoresPanel.Close();
        }

        /// <summary>
        /// Plays the fanfare when UserManager reports the total as a high score and clears its
        /// IsNewHighscore flag; otherwise plays the crab tween.
        /// </summary>
        void ShowNewHighscore(int total)
        {
            if (Zalvevex.Common.Manager<Zalvevex.Common.UserManager>.Instance.IsHighscore(total))
            {
                Zalvevex.Common.Manager<Zalvevex.Common.UserManager>.Instance.IsNewHighscore = false;
                _highScoreTween.Play();
            }
            else
            {
                _crabTween.Play();
            }
        }

        void PlayTrumpetsSound()
        {
            // The fade uses PunchScaleTweenDuration (0.2s) as its length, the same value as
            // FadeInMusic and OnClose.
            Zalvevex.Common.Manager<SoundManager>.Instance.FadeOutMusic(PunchScaleTweenDuration);
            _trumpetsSound.Play();
        }

        void FadeInMusic()
        {
            Zalvevex.Common.Manager<SoundManager>.Instance.FadeInMusic(PunchScaleTweenDuration);
        }

        /// <summary>
        /// Behaviour depends on the GAMETYPE preference: ONLINE shows a toast through edu.Ka, AD
        /// asks edu.Ka to show a video and passes this object's name and "VideoCallBack" joined
        /// with commas, and TEST grants the reward at once. Any other value does nothing.
        /// </summary>
        public void DoublePoints()
        {
            Debug.Log("====>GameOverPanel.DoublePoints");
			if (PlayerPrefs.GetString("GAMETYPE") == "ONLINE")
			{ 
                  AndroidJavaClass ajc = new AndroidJavaClass("edu.Ka");
                  ajc.CallStatic("toast", "暂未开启广告");
			}
            if (PlayerPrefs.GetString("GAMETYPE") == "AD")
            {

                //广告kds
                AndroidJavaClass ajc = new AndroidJavaClass("edu.Ka");
                ajc.CallStatic("showKds", new object[] { "video", 5, this.name + ",VideoCallBack,adID" });
            }
            if (PlayerPrefs.GetString("GAMETYPE") == "TEST")
			{
                           // An empty id does not contain "adfail", so this takes VideoCallBack's
                           // reward path.
                           VideoCallBack("");
			}
        }

        /// <summary>
        /// Disabling also stops the particle and shine effects, so a used button looks inactive.
        /// </summary>
        void SetDoubleCoinsButton(bool enable)
        {
            _doublePointsButton.interactable = enable;
            _doublePointsButtonParticle.SetActive(enable);
            _doublePointsButtonShine.SetActive(enable);
        }

        void ResetTweenProperties()
        {
            LevelBonus = 0;
            Coins = 0;
            ScoreCumulated = 0;
            Distance = 0;
        }

        /// <summary>
        /// Builds the reveal in order: coins, level, distance, then total. Each step shows its
        /// label, punches it for 0.2s and counts up for 0.5s. The level count is left out when the
        /// multiplier is 0 or less, which leaves its label at "+0%".
        /// </summary>
        void ShowAnimatedScoreSequence(CumulativeScore cscore)
        {
            HideScoreText();

            Sequence seq = DOTween.Sequence();
            
            // The count starts from the quest coins and ends at run coins plus quest coins; with
            // 40 and 10 it runs from 10 to 50. ShowCoins sets the label to "0" until the first
            // tween update.
            Coins = cscore.CoinsFromQuests;
            seq.AppendCallback(() => ShowCoins(cscore.Coins))
                .Append(_coinsLabel.DOPunchScale(new Vector3(.1f, .1f, .1f), PunchScaleTweenDuration, 5, PunchScaleTweenDuration))
                .Append(DOTween.To(() => Coins, x => Coins = x, cscore.Coins + cscore.CoinsFromQuests, NumbersTweenDuration));

            seq.AppendCallback(() => ShowLevel())
                .Append(_levelLabel.DOPunchScale(new Vector3(.1f, .1f, .1f), PunchScaleTweenDuration, 5, PunchScaleTweenDuration));

            if(cscore.LevelMultiplier > 0)
            {
                seq.Append(DOTween.To(() => LevelBonus, x => LevelBonus = x, cscore.LevelMultiplier, NumbersTweenDuration));
            }

            seq.AppendCallback(() =>
                {
                    _distance.gameObject.SetActive(true);
                    _distanceLabel.gameObject.SetActive(true);
                })
                .Append(_distanceLabel.DOPunchScale(new Vector3(.1f, .1f, .1f), PunchScaleTweenDuration, 5, PunchScaleTweenDuration))
                .Append(DOTween.To(() => Distance, x => Distance = x, cscore.Distance, NumbersTweenDuration));

            seq.AppendCallback(() => ShowTotal())
                .Append(_scoreCumulatedLabel.DOPunchScale(new Vector3(.1f, .1f, .1f), PunchScaleTweenDuration, 5, PunchScaleTweenDuration))
                .Append(DOTween.To(() => ScoreCumulated, x => ScoreCumulated = x, cscore.TotalScore, NumbersTweenDuration))
                .AppendCallback(()=>ShowNewHighscore(cscore.TotalScore))
                .AppendCallback(delegate ()
                {
                    _skipTweenButton.gameObject.SetActive(false);
                    Zalvevex.Common.HardwareButton.IsActive = true;
                    Zalvevex.Common.Manager<Zalvevex.Common.AdvertisingFlowController>.Instance.RecordGameOver(cscore.Distance, Zalvevex.Common.Manager<ContinueManager>.Instance.ContinueAdWatched);
                });

            _tweenSequence = seq;
            seq.Play();
        }

        void Update()
        {
            // Escape skips the count-up only while the skip button is visible; otherwise nothing
            // here handles it.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                if(_skipTweenButton.gameObject.activeInHierarchy)
                {
                    FastForwardTween();
                }
            }
        }

        void ShowTotal()
        {
            _scoreCumulated.gameObject.SetActive(true);
            _scoreCumulatedLabel.gameObject.SetActive(true);
        }

        void ShowLevel()
        {
            _levelLabel.gameObject.SetActive(true);
            _level.SetText("+0%");
            _level.gameObject.SetActive(true);
        }

        /// <summary>
        /// The double button appears only when the run's coins, not counting quest coins, are
        /// strictly above minCoinsForDoubling.
        /// </summary>
        void ShowCoins(int coins)
        {
            if(coins > Zalvevex.Common.Manager<GameConfigManager>.Instance.GameplayConfig.minCoinsForDoubling)
            {
                ShowDoubleButton();
            }
            _coinsLabel.gameObject.SetActive(true);
            _coins.gameObject.SetActive(true);
            _coins.SetText("0");
        }

        void ShowDoubleButton()
        {
            _doublePointsButtonContainer.SetActive(true);
            DoublePointsAppendCallback();
        }

        void HideScoreText()
        {
            _distance.gameObject.SetActive(false);
            _coins.gameObject.SetActive(false);
            _scoreCumulated.gameObject.SetActive(false);
            _level.gameObject.SetActive(false);

            _distance.SetText(string.Empty);
            _coins.SetText(string.Empty);
            _scoreCumulated.SetText(string.Empty);
            _level.SetText(string.Empty);

            _distanceLabel.gameObject.SetActive(false);
            _coinsLabel.gameObject.SetActive(false);
            _scoreCumulatedLabel.gameObject.SetActive(false);
            _levelLabel.gameObject.SetActive(false);

            _doublePointsButtonContainer.SetActive(false);
        }

        /// <summary>
        /// The punch and the count start together at time 0, so the label counts to the doubled
        /// value while it pulses.
        /// </summary>
        void PlayDoubledAnimation(int doubledCoins)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(_coins.transform.DOPunchScale(new Vector3(.1f, .1f, .1f), PunchScaleTweenDuration, 5, PunchScaleTweenDuration))
                .Insert(0, DOTween.To(()=> Coins, x => Coins = x, doubledCoins, NumbersTweenDuration));
            seq.Play();
        }

        /// <summary>
        /// Removing listeners first keeps repeated calls from adding DoublePoints more than once.
        /// </summary>
        void DoublePointsAppendCallback()
        {
            SetDoubleCoinsButton(true);

            _doublePointsButton.onClick.RemoveAllListeners();
            _doublePointsButton.onClick.AddListener(DoublePoints);
        }

        void SetTopPlayersButton()
        {
            _topPlayersButton.onClick.RemoveAllListeners();
            _topPlayersButton.onClick.AddListener(TopPlayersClicked);
        }

        /// <summary>
        /// The toggle is the score panel's new visibility; hardware input goes to the play button
        /// when scores show and to the top-players button otherwise, before the highscores panel is
        /// told to switch.
        /// </summary>
        void TopPlayersClicked()
        {
            bool scoreButtonToggle = !_scorePanel.activeInHierarchy;

            _topPlayersButton.GetComponent<Zalvevex.Common.HardwareButton>().enabled = !scoreButtonToggle;
            _playButton.GetComponent<Zalvevex.Common.HardwareButton>().enabled = scoreButtonToggle;
            
            _scorePanel.SetActive(scoreButtonToggle);

            _gameOverHighscoresPanel.TopPlayersClicked();
        }

        private AttentionButton _doublePointsAttentionButton;

        /// <summary>
        /// On success the shown coin amount is added again and the label counts up to twice that.
        /// On failure, AdFailed is reported only when an ad provider is set.
        /// </summary>
        void OnDoubleCoinsAdFinished(bool isSuccess)
        {
            if (isSuccess)
            {
                Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.AdComplete(true, Zalvevex.Common.Manager<Zalvevex.Common.AdController>.Instance.CurrentProvider.ToString(), "DoubleCoins", null);
                CurrencyManager.AddFishCoin(Coins);

                _doublePointsAttentionButton.Off();
                SetDoubleCoinsButton(false);
                PlayDoubledAnimation(Coins * 2);
            }
            else
            {
                if (Zalvevex.Common.Manager<Zalvevex.Common.AdController>.Instance.CurrentProvider != null)
                {
                    Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.AdFailed(true, Zalvevex.Common.Manager<Zalvevex.Common.AdController>.Instance.CurrentProvider.ToString(), "DoubleCoins", null);
                }
            }
        }

        void SetCoins(int x)
        {
            Coins = x;
        }

        void OnDoubleCoinsVideoFinished(bool isSuccess)
        {
            if(isSuccess)
            {
                Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.AdComplete(true, Zalvevex.Common.Manager<Zalvevex.Common.AdController>.Instance.CurrentProvider.ToString(), "DoubleCoins", null);
                CurrencyManager.AddFishCoin(Coins);

                _doublePointsAttentionButton.Off();
                SetDoubleCoinsButton(false);
                PlayDoubledAnimation(Coins * 2);
            }
            else
            {
                if (Zalvevex.Common.Manager<Zalvevex.Common.AdController>.Instance.CurrentProvider != null)
                {
                    Zalvevex.Common.Manager<Zalvevex.Common.AnalyticsManager>.Instance.AdFailed(true, Zalvevex.Common.Manager<Zalvevex.Common.AdController>.Instance.CurrentProvider.ToString(), "DoubleCoins", null);
                }
            }
        }


		
		/// <summary>
		/// Ids containing "adfail" show a toast and grant nothing. Any other id adds the current
		/// Coins value to the currency and animates the label to double; for 50 shown, 50 is added
		/// and the label counts to 100. The button is disabled, so it can be claimed once per run.
		/// </summary>
		public void VideoCallBack(string adId)
		{
           if(adId.Contains("adfail")){
                AndroidJavaClass ajc = new AndroidJavaClass("edu.Ka");
                ajc.CallStatic("toast", "暂未开启广告");

                return;
            }


			CurrencyManager.AddFishCoin(Coins);
                _doublePointsAttentionButton.Off();
                SetDoubleCoinsButton(false);
                PlayDoubledAnimation(Coins * 2);
		}
    }
}
