/*
 * Runs callbacks after a delay by starting coroutines on the shared Timer instance. InvokeDelayed
 * builds a Task, and the Task's constructor starts one of two waiting routines right away. One
 * waits in scaled time with WaitForSeconds. The other polls realtimeSinceStartup, so it keeps
 * counting while timeScale is 0. Both routines end by calling the Task's RunCallback, which marks
 * the Task done. Abort stops the coroutine through the static helper only while the Task is still
 * pending.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zalvevex.Common
{
    public class Timer : Manager<Timer>
    {
        #region Static methods

        public static Task InvokeDelayed(float delay, Action callback, bool timeScaleIndependent = false)
        {
            return new Task(delay, callback, timeScaleIndependent);
        }

        protected static void AbortCoroutine(Coroutine coroutine)
        {
            Instance.StopCoroutine(coroutine);
        }

        #endregion

        #region Protected methods

        protected IEnumerator InvokeDelayedRoutine(float delay, Action callback)
        {
            // WaitForSeconds counts scaled time, so with timeScale at 0 during a pause this wait
            // does not advance until time resumes.
            yield return new WaitForSeconds(delay);
            callback();
        }

        protected IEnumerator InvokeTimeScaleIndependent(float delay, Action callback)
        {
            var startTime = Time.realtimeSinceStartup;
            // Compares elapsed real seconds with delay each frame, so a 0.5 s delay ends 0.5 real
            // seconds later even while the game is paused.
            yield return new WaitWhile(delegate { return Time.realtimeSinceStartup - startTime < delay; });
            callback();
        }

        #endregion

        public class Task
        {
            protected Coroutine _coroutine;
            protected Action _callback;
            protected float _delay;
            protected bool _timeScaleIndependent;

            internal Task(float delay, Action callback, bool timeScaleIndependent)
            {
                _callback = callback;
                _delay = delay;
                isDone = false;
                _timeScaleIndependent = timeScaleIndependent;

                StartCoroutine();
            }

            public bool isDone { get; protected set; }

            public bool Abort()
            {
                // Once RunCallback has set isDone, aborting returns false and stops nothing.
                if (!isDone && _coroutine != null)
                {
                    AbortCoroutine(_coroutine);
                    return true;
                }

                return false;
            }

            protected void StartCoroutine()
            {
                _coroutine = !_timeScaleIndependent ? Instance.StartCoroutine(Instance.InvokeDelayedRoutine(_delay, RunCallback)) :
                    Instance.StartCoroutine(Instance.InvokeTimeScaleIndependent(_delay, RunCallback));
            }

            protected void RunCallback()
            {
                if (_callback != null)
                {
                    _callback();
                }

                isDone = true;
                _callback = null;
            }
        }
    }
}
