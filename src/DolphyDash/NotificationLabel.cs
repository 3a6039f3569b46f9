/*
 * Shows one animated text notification at a time and queues the rest. Init builds a single
 * reusable tween sequence and publishes the instance. ShowNotification either starts that sequence
 * at once or appends the request to a list, and the sequence's closing callback hides the label
 * and shows the oldest queued request. A game start rewinds the animation and marks the label
 * ready again.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class NotificationLabel : Common.BaseInitializable
    {	
        /// <summary>
        /// Set in Init; the quest classes reach the label only through this, so Init must run
        /// before they notify.
        /// </summary>
        public static NotificationLabel Instance;
        
        [SerializeField] protected TextMeshProUGUI _text;
        [SerializeField] protected TextMeshProUGUI _textHighlighted;
        [SerializeField] protected GameObject _labelGameObject;
        
        private Transform _labelTransform;
        private Sequence _tweenSequence;
        /// <summary>
        /// True while no notification is on screen; cleared when one starts and set again by
        /// NotificationFaded or a game start.
        /// </summary>
        private bool _isReady = true;
        
        public int QueueLength => _queue.Count;
        
        private List<NotificationData> _queue = new List<NotificationData>(3);
        
        public override void Init()
        {
            Instance = this;

            gameObject.SetActive(true);
            
            _labelTransform = _labelGameObject.transform;
            
            _tweenSequence = DOTween.Sequence();
            // Timeline: move the label 60 units up over 0.35 s, hold for 1 s, then fade the
            // highlighted text from 1.35 s to 1.7 s. The base text fade is inserted at 1.35 s so
            // both fade together, and the callback fires at the end.
            _tweenSequence.Append(_labelTransform.DOLocalMoveY(60f, 0.35f).SetRelative());
            _tweenSequence.AppendInterval(1f);
            _tweenSequence.Append(_textHighlighted.DOFade(0f, .35f));
            _tweenSequence.Insert(1.35f, _text.DOFade(0f, .35f));
            _tweenSequence.AppendCallback(NotificationFaded);
            // Kept alive and paused so the same sequence can be restarted for every notification.
            _tweenSequence.SetAutoKill(false).Pause();
            
            GameMaster.GameStarted.Add(GameStarted);
        }

        private void GameStarted()
        {
            _isReady = true;
            _tweenSequence.Rewind(true);
            _labelGameObject.SetActive(false);
        }

        public void ShowNotification(string baseText, string highlightedTextFormat = "", params float[] formatArgs)
        {            
            if (_isReady)
            {
                _isReady = false;
                
                _labelGameObject.SetActive(true);

                _text.SetText(baseText);

                // The argument count picks the SetText overload; with more than three arguments
                // only the first three are used.
                if (formatArgs.Length == 0)
                {
                    _textHighlighted.SetText(highlightedTextFormat);
                }
                else if (formatArgs.Length == 1)
                {
                    _textHighlighted.SetText(highlightedTextFormat, formatArgs[0]);
                }
                else if (formatArgs.Length == 2)
                {
                    _textHighlighted.SetText(highlightedTextFormat, formatArgs[0], formatArgs[1]);
                }
                else
                {
                    _textHighlighted.SetText(highlightedTextFormat, formatArgs[0], formatArgs[1], formatArgs[2]);
                }
                
                _tweenSequence.Restart(true);
            }
            else
            {
                // Busy: store the request to be shown after the current one fades, in arrival
                // order.
                _queue.Add(new NotificationData
                {
                    BaseText = baseText,
                    HighlightedTextFormat = highlightedTextFormat,
                    FormatArgs = formatArgs
                });
            }
        }
        
        public void NotificationFaded()
        {
            _isReady = true;
            _labelGameObject.SetActive(false);

            if (_queue.Count > 0)
            {
                // Takes the oldest request first; since _isReady was just set, ShowNotification
                // displays it immediately.
                var nextNotification = _queue[0];
                _queue.RemoveAt(0);
                
                ShowNotification(nextNotification.BaseText, nextNotification.HighlightedTextFormat, nextNotification.FormatArgs);
            }
        }
        
        private struct NotificationData
        {
            public string BaseText;
            public string HighlightedTextFormat;
            public float[] FormatArgs;
        }
    }
}
