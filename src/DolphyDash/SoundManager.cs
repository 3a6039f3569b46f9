/*
 * Drives the audio mixer from game events: Start finds three child audio sources, subscribes
 * handlers to purchase, player position, game state, gold rush and ad events, then applies the
 * stored music and SFX toggles. Music and SFX on/off are tweened with DOTween as mixer volumes of
 * 0 or -80 dB and saved to persistent storage. One fade value, _ingameMusicVolume, crossfades menu
 * and in-game music and also caps the above- and under-water volumes set from the player's height.
 */
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using Zalvevex;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class SoundManager : Manager<SoundManager> 
	{
		#region Defines
		private const string MusicEnablePrefsKey = "tbs.music.enabled";
		private const string SfxEnablePrefsKey = "tbs.sfx.enabled";
		private const float BLEND_HALF_WIDTH = 0.5f;
		#endregion
		#region Unity Protected Fields
		[SerializeField] protected AudioMixer _masterMixer;
		#endregion
		#region Protected Fields

		protected AudioSource _paymentSound;
		protected AudioSource _ingameMusic;
		protected AudioSource _goldRush;
		#endregion

		#region Private Fields
		private float _waterAboveWaterVolume;
		private float _waterAboveWaterTargetVolume;
		private float _waterBelowWaterVolume;
		private float _waterBelowWaterTargetVolume;
		private float _cutoffFrequency;
		private float _cutoffFrequencyTarget;
		private float _resonance;
		private float _resonanceTarget;
		private float _ingameMusicVolume;
		private bool _enabledSfx;
		private bool _enabledMusic;
		private const float _fadePower = 4f;
		private float _timeStamp;
		/// <summary>
		/// Equals 80^(1/4), about 2.99, so -(_fadeVal - v)^4 runs from -80 dB at v = 0 to 0 dB at v
		/// = _fadeVal.
		/// </summary>
		private float _fadeVal = Mathf.Pow(80f, 1f / _fadePower);
		#endregion

		#region MonoBehaviour
		private void Start()
		{
			_paymentSound = transform.Find("Payment").GetComponent<AudioSource>();
			_ingameMusic = transform.Find("Ingame").GetComponent<AudioSource>();
			_goldRush = transform.Find("Goldrush").GetComponent<AudioSource>();

			CurrencyManager.PurchaseMade.Add(PurchaseMade);
			// Applies the fully underwater blend before any position event arrives; with the fade
			// value still 0 the cap holds both water volumes at -80 dB.
			PlayerPositionChanged(5f*Vector3.down);
			PlayerMovementComponent.PositionChanged.Add(PlayerPositionChanged);
			GameMaster.GameStateChanged.Add(GameStateChanged);

			GoldRushManager.GoldRushWillStart.Add(GoldRushWillStart);
			GoldRushManager.GoldRushStarted.Add(GoldRushStarted);
			GoldRushManager.GoldRushEnded.Add(GoldRushEnded);

            AdController.AdvertisementAppeared.Add(() => FadeOutMusic());
            AdController.AdvertisementClosed.Add(() => FadeInMusic());

			_enabledMusic = PersistentStorage.GetBool(MusicEnablePrefsKey, true);
			_enabledSfx = PersistentStorage.GetBool(SfxEnablePrefsKey, true);

			// These starting levels match _ingameMusicVolume = 0: menu music audible, in-game and
			// water channels silent.
			_masterMixer.SetFloat("IngameMusicVolume", EnabledToDecibels(false));
			_masterMixer.SetFloat("MenuMusicVolume", EnabledToDecibels(true));
			_masterMixer.SetFloat("VolumeAboveWater", EnabledToDecibels(false));
			_masterMixer.SetFloat("VolumeUnderWater", EnabledToDecibels(false));
			SetMusic(EnabledToDecibels(_enabledMusic), 0.2f);
			SetSfx(EnabledToDecibels(_enabledSfx));
		}
		#endregion

		#region Private methods
		#region Game Rush
		private void GoldRushWillStart()
		{
			_ingameMusic.Stop();
		}

		private void GoldRushStarted()
		{
			_goldRush.Play();
		}

		private void GoldRushEnded()
		{
			// After a one-second delay StartGameMusic stops the gold-rush track and resumes
			// in-game music.
			Timer.InvokeDelayed(1f, StartGameMusic, false);
		}

		private void StartGameMusic()
		{
			_goldRush.Stop();
			if (!_ingameMusic.isPlaying)
			{
				_ingameMusic.Play();
			}
		}
		#endregion

		private void PurchaseMade()
		{
			_paymentSound.Play();
		}

		private void GameStateChanged(eGameState aNewGameState)
		{

			if (aNewGameState == eGameState.eGameState_Gameplay)
			{
				StartGameMusic();

				// Tweens the fade value over 0.3 s; MusicTransitionUpdate pushes every step to the
				// mixer.
				DOTween.To(()=>_ingameMusicVolume,(x)=>_ingameMusicVolume=x, _fadeVal, 0.3f).OnUpdate(MusicTransitionUpdate);
			}
			else if (aNewGameState == eGameState.eGameState_MainMenu)
			{
				DOTween.To(()=>_ingameMusicVolume,(x)=>_ingameMusicVolume=x,0, 0.3f).OnUpdate(MusicTransitionUpdate);
			}
		}

		private void MusicTransitionUpdate()
		{
			// Crossfade example: halfway (v about 1.5) in-game and menu music both sit near -5 dB;
			// the water channels follow the in-game curve.
			_masterMixer.SetFloat("IngameMusicVolume",-Mathf.Pow(_fadeVal - _ingameMusicVolume, _fadePower));
			_masterMixer.SetFloat("VolumeAboveWater", -Mathf.Pow(_fadeVal - _ingameMusicVolume, _fadePower));
			_masterMixer.SetFloat("VolumeUnderWater", -Mathf.Pow(_fadeVal - _ingameMusicVolume, _fadePower));
			_masterMixer.SetFloat("MenuMusicVolume",-Mathf.Pow(_ingameMusicVolume, _fadePower));
		}
		#endregion

		public bool MusicIsEnabled {
			get { return _enabledMusic; }
			set {
				_enabledMusic = value;
				SetMusic(EnabledToDecibels(value), 0.2f);
				PersistentStorage.SetBool(MusicEnablePrefsKey, value);
			}
		}
		void SetMusic(int value, float transitionTime = 0.2f)
		{
			// Reads the mixer's current MusicVolume as the start value, so each call fades from
			// the level the mixer holds at that moment.
			DOTween.To(()=>
				{
					_masterMixer.GetFloat("MusicVolume", out float currentValue);
					return currentValue;
				},
				x=>_masterMixer.SetFloat("MusicVolume", x), value, transitionTime);
		}

		public void FadeOutMusic(float transitionTime = 0.2f)
		{
			SetMusic(EnabledToDecibels(false), transitionTime);
		}

		public void FadeInMusic(float transitionTime = 0.2f)
		{
			// Closing an ad restores music only if the player left it enabled.
			if (MusicIsEnabled)
			{
				SetMusic(EnabledToDecibels(true), transitionTime);
			}
		}

		public bool SfxIsEnabled {
			get { return _enabledSfx; }
			set {
				_enabledSfx = value;
				SetSfx(EnabledToDecibels(value));
				PersistentStorage.SetBool(SfxEnablePrefsKey, value);
			}
		}

		public void PauseSFX(bool isPaused)
		{
			// Muted when paused or when SFX is switched off, so unpausing never overrides the
			// player's setting.
			bool enabled = !isPaused;
			if (!SfxIsEnabled)
			{
				enabled = false;
			}

			SetSfx(EnabledToDecibels(enabled));
		}

		void SetSfx(int newValue)
		{
			DOTween.To(()=>
				{
					_masterMixer.GetFloat("SfxVolume", out float currentValue);
					return currentValue;
				},
				x=>_masterMixer.SetFloat("SfxVolume", x), newValue, 0.2f);
		}
		int EnabledToDecibels(bool isEnabled)
		{
			return isEnabled ? 0 : -80;
		}

		private void PlayerPositionChanged(Vector3 aVec)
		{
			if (SfxIsEnabled)
			{
				// Lerp clamps t to 0..1, so y <= -0.5 gives fully underwater (above -80 dB, below
				// 0 dB, cutoff 1028 Hz, resonance 2.6), y >= 0.5 fully above, and y = 0 gives -40
				// dB each, about 11514 Hz and 1.8.
				float centerBlendTreshold = Mathf.Clamp(aVec.y + BLEND_HALF_WIDTH, -1, 1);
				// Both water volumes are capped by the in-game fade curve, so they stay silent
				// while in the menu.
				float limit = -Mathf.Pow(_fadeVal - _ingameMusicVolume, _fadePower);
				_masterMixer.SetFloat("VolumeAboveWater", Mathf.Min(Mathf.Lerp(-80, 0, (centerBlendTreshold)),limit ));
				_masterMixer.SetFloat("VolumeUnderWater", Mathf.Min(Mathf.Lerp(0, -80, (centerBlendTreshold)),limit ));
				_masterMixer.SetFloat("CutoffFrequency", Mathf.Lerp(1028f, 22000f, (centerBlendTreshold)));
				_masterMixer.SetFloat("Resonance", Mathf.Lerp(2.6f, 1.0f,(centerBlendTreshold)));
			}
		}
	}
}
