/*
 * An animation step that finishes on a click from a Clickable. StartState must run first to reset
 * the flags and hook the click. StartAnimation completes at once when there is no Clickable or
 * when an allowed early click was already recorded.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

namespace Zalvevex
{
    public class WaitForClick : TweenAnimation
    {
        public Clickable clickable = null;
        public bool canClickEarly = false;

        bool _clicked = false;
        bool _started = false;

        #region TweenAnimation

        public override void StartAnimation(Action callback = null)
        {
            base.StartAnimation(callback);

            _started = true;

            if (this.clickable == null || _clicked)
                Finished();
        }

        public override void StartState()
        {
            _clicked = false;
            _started = false;

            if (this.clickable == null)
                this.clickable = GetComponent<Clickable>();

            if (this.clickable != null)
            {
                this.clickable.clicked = (e) => Click();
            }
        }
        #endregion

        /// <summary>
        /// With canClickEarly set, a click before the start is remembered, so a later
        /// StartAnimation finishes immediately. Without it, the early click is dropped.
        /// </summary>
        protected void Click()
        {
            if (canClickEarly || _started)
                _clicked = true;

            if (_started)
                Finished();
        }

        protected override void Finished(bool runCallback = true)
        {
            // Unhooking stops later clicks from finishing the step again.
            if (this.clickable != null)
                this.clickable.clicked = null;

            base.Finished(runCallback);
        }

    }
}
