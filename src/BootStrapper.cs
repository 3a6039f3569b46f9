/*
 * Runs game startup as one coroutine. It loads CommonScene additively if it is not already open,
 * then loads each name in _scenesToLoad through SubSceneManager, reporting overall progress from 0
 * to 1 through OnProgressChanged. After prewarming object pools and unloading unused assets, it
 * raises OnGameInitialized and fades the child CanvasGroup to transparent. It then records the
 * analytics events, destroys its own GameObject and sets IsDone.
 */
using DG.Tweening;
using System;
using System.Collections;
using Zalvevex.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zalvevex
{
    public class BootStrapper : MonoBehaviour
    {
        [SerializeField]
        protected string[] _scenesToLoad;

        /// <summary>
        /// Starts with an empty handler, so Invoke never meets a null delegate, even when nothing
        /// has subscribed.
        /// </summary>
        public event Action<float> OnProgressChanged = progress => { };

        public static event Action OnGameInitialized;
        public static bool IsDone { get; protected set; }

        // Start is called before the first frame update
        void Start()
        {
            StartCoroutine(LoadRoutine());
        }

        IEnumerator LoadRoutine()
        {
            // CommonScene takes one progress slot plus one for each configured scene; with three
            // scenes loadCount is 4, and each slot is a quarter of the bar.
            var loadCount = _scenesToLoad.Length + 1;
            OnProgressChanged.Invoke(0f);

            var persistentScene = SceneManager.GetSceneByName("CommonScene");

            yield return new WaitForSeconds(0.5f);

            // Load Global Scene
            if (!persistentScene.isLoaded)
            {
                var asyncOperation = SceneManager.LoadSceneAsync("CommonScene", LoadSceneMode.Additive);

                while (!asyncOperation.isDone)
                {
                    // Maps the load progress into the first slot: with loadCount 4 the bar moves
                    // from 0 to 0.25.
                    OnProgressChanged.Invoke(Mathf.Lerp(0f, 1f / loadCount, asyncOperation.progress));

                    yield return null;
                }
                System.GC.Collect();
            }

            for (var i = 0; i < loadCount - 1; i++)
            {

                persistentScene = SceneManager.GetSceneByName(_scenesToLoad[i]);

                // Make sure scene isn't already loaded
                if (persistentScene.isLoaded)
                {
                    // An already loaded scene is skipped, so the bar jumps over its slot.
                    continue;
                }

                // Load SubScene
                SubSceneManager.LoadSubScene(_scenesToLoad[i], subScene => { });

                // Wait for SubScene to Load.
                while (SubSceneManager.LoadProgress < 1f)
                {
                    // Scene i fills slot i + 1: with loadCount 4, i = 1 maps LoadProgress 0 to 1
                    // onto 0.5 to 0.75.
                    OnProgressChanged.Invoke(Mathf.Lerp((i + 1f) / loadCount, (i + 2f) / loadCount, SubSceneManager.LoadProgress));

                    yield return null;
                }
                System.GC.Collect();
            }

            ObjectPoolManager.DoPrewarm();

            OnProgressChanged.Invoke(1f);

            yield return new WaitForSeconds(0.5f);

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            if (OnGameInitialized != null)
                OnGameInitialized();

            // Fade blackscreen away.
            yield return GetComponentInChildren<CanvasGroup>().DOFade(0, 0.4f).WaitForCompletion();

            yield return new WaitForEndOfFrame();

            if (Manager<FirstRunManager>.Instance.IsFirstBoot)
            {
                Manager<AnalyticsManager>.Instance.GameLoaded();
                Manager<AnalyticsManager>.Instance.FirstBoot();

                Manager<FirstRunManager>.Instance.SetBootDone();
            }
            else
                Manager<AnalyticsManager>.Instance.GameLoaded();

            // Unity destroys the object at the end of the frame, so the next line still runs and
            // sets IsDone.
            Destroy(gameObject);
            IsDone = true;

        }
    }
}
