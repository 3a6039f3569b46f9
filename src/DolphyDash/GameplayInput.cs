/*
 * Turns screen pointer presses into left and right gameplay input events by splitting the screen
 * at its horizontal midpoint. A press records its pointer id in that side's slot and fires that
 * side's Started event. The matching release resets the slot to int.MinValue and fires the side's
 * Ended event. Input is switched off whenever the game leaves the gameplay state, and switching it
 * back on re-enables both sides. The very first press also reports a first interaction to
 * analytics when the first-run flag is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class GameplayInput : Manager<GameplayInput>, IPointerDownHandler, IPointerUpHandler
    {
        public static BetterEvent InputRightStarted = new BetterEvent(10);

        public static BetterEvent InputLeftStarted = new BetterEvent(10);

        public static BetterEvent InputRightEnded = new BetterEvent(10);

        public static BetterEvent InputLeftEnded = new BetterEvent(10);

        /// <summary>
        /// int.MinValue marks a side with no pointer held, so a release with any other id leaves
        /// that side untouched.
        /// </summary>
        private int _inputLeft = int.MinValue;
        private int _inputRight = int.MinValue;
        private float midPosX;

        private bool _inputEnabled = true;
        /// <summary>
        /// true - control dolfin, false - swim down with no control
        /// </summary>
        public bool InputEnabled
        {
            get { return _inputEnabled; }
            set
            {
                _inputEnabled = value;
                // Only enabling resets the per-side flags. Disabling leaves them as they were, so
                // a side turned off stays off until InputEnabled is set true again.
                if (value)
                {
                    _inputLeftEnabled = value;
                    _inputRightEnabled = value;
                }
            }
        }

        private bool _inputRightEnabled = true;
        /// <summary>
        /// Input right side of the screen enabled/disabled. Is resetted when InputEnabled sets to true.
        /// </summary>
        public bool InputRightEnabled
        {
            get { return _inputRightEnabled; }
            set
            {
                _inputRightEnabled = value;
            }
        }

        private bool _inputLeftEnabled = true;
        /// <summary>
        /// Input left side of the screen enabled/disabled. Is resetted when InputEnabled sets to true.
        /// </summary>
        public bool InputLeftEnabled
        {
            get { return _inputLeftEnabled; }
            set
            {
                _inputLeftEnabled = value;
            }
        }

        protected void OnEnable()
        {
            // Integer division of the width, e.g. 1081 pixels gives 540; it is computed on enable,
            // so a later resolution change is not picked up until the next enable.
            midPosX = Screen.width / 2;
        }

        protected override void Initialize()
        {
            base.Initialize();

            GameMaster.GameStateChanged.Add(GameStateChanged);
        }

        private void GameStateChanged(eGameState state)
        {
            InputEnabled = state == eGameState.eGameState_Gameplay;
        }

        private bool _hasTapped;
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!_hasTapped)
            {
                _hasTapped = true;

                if (Manager<FirstRunManager>.Instance.IsFirstRun)
                {
                    // Only when it's first run
                    Manager<AnalyticsManager>.Instance.FirstInteraction();
                }
            }

            // Checked after the first-tap bookkeeping, so the analytics event fires even while
            // input is disabled.
            if (!_inputEnabled)
            {
                return;
            }

            int pointerId = eventData.pointerId;

            // Uses the press position, not the current one; a press exactly at midPosX counts as
            // right.
            if (eventData.pressPosition.x < midPosX)
            {
                // LEFT
                if (_inputLeftEnabled != false)
                {
                    _inputLeft = pointerId;
                    InputLeftStarted.Invoke();
                }
            }
            else
            {
                // RIGHT
                if (_inputRightEnabled != false)
                {
                    _inputRight = pointerId;
                    InputRightStarted.Invoke();
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            int pointerId = eventData.pointerId;

            // Left is checked first. Releases are handled even when input is disabled, so a press
            // that is still held gets its Ended event.
            if (pointerId == _inputLeft)
            {
                _inputLeft = int.MinValue;
                InputLeftEnded.Invoke();
                return;
            }
            else
            {
                if (pointerId == _inputRight)
                {
                    _inputRight = int.MinValue;
                    InputRightEnded.Invoke();
                    return;
                }
            }
        }
    }
}
