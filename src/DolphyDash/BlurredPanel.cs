/*
 * A panel that fades in over a blurred snapshot of the scene, taken by the RenderBlurTexture on
 * the main camera. Init binds the RawImage to that texture once and builds a reusable fade-in
 * tween. OnOpen requests a fresh blur and restarts the tween. When the tween completes, it turns
 * off the main camera and can pause the game. OnClose undoes the pause and re-enables the camera,
 * then fades out before the base close runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.GUI;

namespace Zalvevex.DolphyDash
{
    [RequireComponent(typeof(CanvasGroup))]
    [RequireComponent(typeof(RawImage))]
    public class BlurredPanel : Panel
    {
        public bool BlurEnabled { get; set; }

        private RenderBlurTexture _blurScript;

        private bool _initialized;

        private Tween _tweenIn;
        private Camera _mainCamera;
        private RawImage _image;
        private CanvasGroup _canvas;

        private const float _fadeTime = 0.3f;

        public override void Initialize(PanelManager manager)
        {
            base.Initialize(manager);
            Init();
        }

        private void Init()
        {
            // Repeated Initialize calls must not rebind the texture or build a second tween.
            if (_initialized)
                return;

            BlurEnabled = true;
            _image = GetComponent<RawImage>();
            _canvas = GetComponent<CanvasGroup>();
            _mainCamera = Camera.main;
            _blurScript = _mainCamera.GetComponent<RenderBlurTexture>();
            _image.texture = _blurScript.Texture;
            _initialized = true;
            _canvas.alpha = 0f;

            // Auto-kill is off so OnOpen can Restart the same tween, and SetUpdate(true) uses
            // unscaled time so the fade keeps running while the game is paused.
            _tweenIn = _canvas.DOFade(1f, _fadeTime).SetAutoKill(false).Pause().SetUpdate(true).OnComplete(() =>
            {
                // Skips the completion work if the panel was deactivated before the fade finished.
                if (!gameObject.activeInHierarchy)
                    return;

                if (BlurEnabled)
                    _mainCamera.enabled = false;
                if (_pauseOnOpen)
                    PauseManager.SetPause(true);
                _canvas.interactable = true;
            });
        }

        public override void OnOpen()
        {
            GameObjectCached.SetActive(true);
            _canvas.interactable = false;

            if (BlurEnabled)
            {
                _blurScript.Render();
                _image.enabled = true;
            }
            else
            {
                _image.enabled = false;
            }

            _tweenIn.Restart();
            InvokeOpened();
        }

        public override void OnClose()
        {
            if (_pauseOnOpen)
                PauseManager.SetPause(false);

            // _mainCamera is set only in Init, so a null value means there is no camera state to
            // restore.
            if (_mainCamera == null) return;

            _tweenIn.Pause();
            _mainCamera.enabled = true;

            // When inactive, alpha is reset and the base close runs at once instead of after a
            // fade.
            if (gameObject.activeInHierarchy)
                _canvas.DOFade(0f, _fadeTime).SetUpdate(true).OnComplete(() => { base.OnClose(); });
            else
            {
                _canvas.alpha = 0f;
                base.OnClose();
            }
        }

    }
}
