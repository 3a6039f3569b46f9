/*
 * An animation step that does nothing on StartState and finishes delay seconds after
 * StartAnimation, through Common.Timer.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Zalvevex
{
    public class WaitForDelay : TweenAnimation
    {
        [SerializeField]
        protected float delay = 0;

       #region TweenAnimation

        public override void StartState()
        {
        }

        public override void StartAnimation(Action callback = null)
        {
            base.StartAnimation(callback);

            Common.Timer.InvokeDelayed(delay, () => Finished(), false);
        }
        #endregion
    }
}
