/*
 * Keeps the wheel-of-fortune menu button in sync with the manager. It refreshes when enabled, when
 * a free spin becomes ready, when the spin count changes and when saved data loads. Each refresh
 * shows a countdown to the next free spin unless the free-spin stack is full. The pulsing spin
 * count and the turning wheel appear only while spins are available. The pulse tween is built
 * once, kept paused and alive so each refresh can restart it, and is killed only in OnDestroy.
 */
using DG.Tweening;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using TMPro;
using UnityEngine;


namespace Zalvevex.DolphyDash
{
    public class WheelOfFortuneButton : MonoBehaviour
    {
        [SerializeField] private WheelOfFortuneAnimatedButton _wheelOfFortuneAnimatedButton;

        [SerializeField] protected GameObject _spinCountObject;
        [SerializeField] protected TextMeshProUGUI _spinCountText;

        [SerializeField] private GameObject _timerFrame;
        [SerializeField] private Counter _spinTimerCounter;

        private Tween _tween;

        private void Awake()
        {
            // Scales up to 1.3 and back every half second, looping forever. SetAutoKill(false)
            // keeps the tween usable after it is paused or completes.
            _tween = _spinCountObject.transform.DOScale(1.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetAutoKill(false).Pause();
            WheelOfFortuneManager.FreeSpinReady.Add(RefreshSpins);
            WheelOfFortuneManager.SpinCountChanged.Add(OnSpinCountChanged);
            // Refreshing after a load makes the display reflect the loaded counts.
            PersistentStorage.Loaded.Add(RefreshSpins);
        }

        private void OnEnable()
        {
            RefreshSpins();
        }

        /// <summary>
        /// The passed count is ignored; the refresh reads the count from the manager instead.
        /// </summary>
        void OnSpinCountChanged(int count)
        {
            RefreshSpins();
        }

        void RefreshSpins()
        {

            // When the stack is full, no free spin is pending, so there is no countdown to show.
            if (WheelOfFortuneManager.Instance.GetFreeSpinsCount() == WheelOfFortuneManager.Instance.freeSpinStackSize)
            {
                _timerFrame.SetActive(false);
            }
            else
            {
                _timerFrame.SetActive(true);
                _spinTimerCounter.Set(WheelOfFortuneManager.Instance.NextFreeSpinTime, true);
            }

            var count = WheelOfFortuneManager.Instance.SpinCount;
            if (count > 0)
            {
                _spinCountObject.SetActive(true);
                _spinCountText.SetText(count.ToString());
                _wheelOfFortuneAnimatedButton.Play();
                // Restart rewinds the pulse to its start on every refresh, so repeated refreshes
                // begin it again rather than continuing mid-pulse.
                _tween.Restart(true);
            }
            else
            {
                _spinCountObject.SetActive(false);
                _wheelOfFortuneAnimatedButton.Pause();
            }
        }

        private void OnDisable()
        {
            // Only the pulse is paused here. The wheel animation pauses only when a refresh finds
            // no spins.
            _tween.Pause();
        }

        private void OnDestroy()
        {
            WheelOfFortuneManager.FreeSpinReady.Remove(RefreshSpins);
            WheelOfFortuneManager.SpinCountChanged.Remove(OnSpinCountChanged);
            PersistentStorage.Loaded.Remove(RefreshSpins);
            _tween.Kill();
        }

        private void Update()
        {
        }
    }
}
