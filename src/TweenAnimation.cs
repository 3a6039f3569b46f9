/*
 * Base of the steps of a UI animation (wait for a click, wait for a delay). StartState puts the
 * step in its start state, once on Awake and again whenever the owner resets it; StartAnimation
 * runs the step and keeps the callback; Finished ends the step and runs the callback once.
 */
using System;
using UnityEngine;

namespace Zalvevex
{
	public abstract class TweenAnimation : MonoBehaviour
	{
		private Action _callback;

		protected virtual void Awake()
		{
			StartState();
		}

		public abstract void StartState();

		public virtual void StartAnimation(Action callback = null)
		{
			_callback = callback;
		}

		protected virtual void Finished(bool runCallback = true)
		{
			var callback = _callback;
			_callback = null;

			if (runCallback && callback != null)
			{
				callback();
			}
		}
	}
}
