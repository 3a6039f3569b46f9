/*
 * The continue offer after the player's death. The offer stays open for a few seconds; watching a
 * rewarded video (through the edu.Ka bridge, as the game's other rewarded choices) buys the
 * continue, while a refusal or no answer before the offer runs out ends the game and opens the
 * game-over screen. A bought continue runs a short countdown (ContinueCountdownStarted: the world
 * near the player is cleared and the player slides back in; ContinueCountdownEnded: the run goes
 * on). One continue per run.
 */
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.Common.GUI;

namespace Zalvevex.DolphyDash
{
	public class ContinueManager : Manager<ContinueManager>
	{
		public static BetterEvent ContinueCountdownStarted = new BetterEvent(10);
		public static BetterEvent ContinueCountdownEnded = new BetterEvent(10);

		[SerializeField]
		protected float _offerDuration = 5f;

		[SerializeField]
		protected float _countdownDuration = 3f;

		[SerializeField]
		protected Panel _continuePanel;

		[SerializeField]
		protected Panel _gameOverPanel;

		private bool _isOffered;
		private bool _waitingForVideo;
		private bool _isCountingDown;
		private float _countdownLeft;
		private bool _continueUsed;

		/// <summary>
		/// Whether a continue video was watched in the current (or last) run.
		/// </summary>
		public bool ContinueAdWatched { get; private set; }

		/// <summary>
		/// Seconds left to answer the offer (for the continue screen's counter).
		/// </summary>
		public float OfferTimeLeft { get; private set; }

		protected override void Initialize()
		{
			base.Initialize();
			GameMaster.GameStarted.Add(GameStarted);
			GameMaster.GameEnded.Add(GameEnded);
		}

		private void GameStarted()
		{
			ContinueAdWatched = false;
			_continueUsed = false;
		}

		private void GameEnded()
		{
			// The game can also be quit from the pause screen during the offer or the countdown.
			_isOffered = false;
			_isCountingDown = false;
		}

		/// <summary>
		/// Called by GameMaster when the player has died.
		/// </summary>
		public void OfferContinue()
		{
			if (_continueUsed)
			{
				EndGame();
				return;
			}

			_isOffered = true;
			_waitingForVideo = false;
			OfferTimeLeft = _offerDuration;
			_continuePanel.Push();
		}

		/// <summary>
		/// The continue screen's video button.
		/// </summary>
		public void WatchVideo()
		{
			if (PlayerPrefs.GetString("GAMETYPE") == "ONLINE")
			{
				AndroidJavaClass ajc = new AndroidJavaClass("edu.Ka");
				ajc.CallStatic("toast", "暂未开启广告");
			}

			if (PlayerPrefs.GetString("GAMETYPE") == "AD")
			{
				// The offer's clock stops while the video plays.
				_waitingForVideo = true;
				AndroidJavaClass ajc = new AndroidJavaClass("edu.Ka");
				ajc.CallStatic("showKds", new object[] { "video", 5, this.name + ",VideoCallBack,adID" });
			}

			if (PlayerPrefs.GetString("GAMETYPE") == "TEST")
			{
				VideoCallBack("");
			}
		}

		/// <summary>
		/// Called back by the video bridge with the ad's id ("adfail" in it: no video was shown).
		/// </summary>
		public void VideoCallBack(string adId)
		{
			_waitingForVideo = false;

			if (adId.Contains("adfail"))
			{
				AndroidJavaClass ajc = new AndroidJavaClass("edu.Ka");
				ajc.CallStatic("toast", "暂未开启广告");
				return;
			}

			ContinueAdWatched = true;
			StartCountdown();
		}

		/// <summary>
		/// The continue screen's refuse button.
		/// </summary>
		public void Refuse()
		{
			EndGame();
		}

		private void StartCountdown()
		{
			_isOffered = false;
			_continueUsed = true;
			_continuePanel.Pop();

			_isCountingDown = true;
			_countdownLeft = _countdownDuration;
			ContinueCountdownStarted.Invoke();
		}

		private void EndGame()
		{
			if (_isOffered)
			{
				_isOffered = false;
				_continuePanel.Pop();
			}

			Manager<GameMaster>.Instance.GameOver();
			_gameOverPanel.Open();
		}

		private void Update()
		{
			float dt = Time.unscaledDeltaTime;

			if (_isOffered && !_waitingForVideo)
			{
				OfferTimeLeft -= dt;
				if (OfferTimeLeft <= 0)
				{
					OfferTimeLeft = 0;
					EndGame();
				}
			}

			if (_isCountingDown)
			{
				_countdownLeft -= dt;
				if (_countdownLeft <= 0)
				{
					_isCountingDown = false;
					ContinueCountdownEnded.Invoke();
					Manager<GameMaster>.Instance.ContinueGame();
				}
			}
		}
	}
}
