/*
 * Pause panel that broadcasts static pause and resume events and pauses or unpauses sound effects
 * when it opens and closes, logging a visit to the pause screen on open. The static InvokePause
 * and InvokeResume do the same broadcast without the panel. ExitGame ends the game, opens the
 * game-over panel and reports the quit. Tutorial events toggle whether the pause button can be
 * pressed.
 */
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace Zalvevex.DolphyDash {

    public class PausePanel : Panel {
        
        [SerializeField]
        private Button _PauseButton;
        
        [SerializeField]
        protected Panel _gameOverPanel;
		
        public static BetterEvent GamePaused = new BetterEvent(10);
		
        public static BetterEvent  GameResumed = new BetterEvent(10);
        
        public void ExitGame()
        {
            Manager<GameMaster>.Instance.GameOver();
            _gameOverPanel.Open();
            Manager<AnalyticsManager>.Instance.LevelQuit();
        }

        public static void InvokePause()
        {
            GamePaused.Invoke();
            Manager<SoundManager>.Instance.PauseSFX(true);
        }

        public static void InvokeResume()
        {
            GameResumed.Invoke();
            Manager<SoundManager>.Instance.PauseSFX(false);
        }
		
        public override void OnOpen()
        {
            base.OnOpen();
            GamePaused.Invoke();
            Manager<SoundManager>.Instance.PauseSFX(true);
            Manager<AnalyticsManager>.Instance.ScreenVisit("Pause");
        }

        public override void OnClose()
        {
            // Resume is broadcast and sound unpaused before the base close runs.
            GameResumed.Invoke();
            Manager<SoundManager>.Instance.PauseSFX(false);
            base.OnClose();
        }

        public override void Initialize(PanelManager manager)
        {
            base.Initialize(manager);
            TutorialManager.TutorialEvent.Add(OnTutorialEvent);
        }

        private void OnTutorialEvent(string eventId)
        {
            // Only these two event ids have an effect; any other id leaves the button unchanged.
            if (eventId == "PauseEnable")
            {
                _PauseButton.interactable = true;
            }

            if (eventId == "PauseDisable")
            {
                _PauseButton.interactable = false;
            }
        }        
    }
}
