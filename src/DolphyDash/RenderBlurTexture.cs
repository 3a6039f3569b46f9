/*
 * Renders the main camera into an offscreen texture on demand, limited to a chosen layer mask,
 * then blurs it. Render only sets a flag; LateUpdate does the work and also re-renders when the
 * texture is not created. The Texture property initializes lazily, so other components can bind to
 * it even before Awake.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Zalvevex.DolphyDash
{
    public class RenderBlurTexture : MonoBehaviour
    {
        [SerializeField]
        protected int _textureHeight;

        [SerializeField]
        protected LayerMask _cullingMask;

        private BlurOptimized _blurScript;

        private Camera _camera;
        private RenderTexture _targetTexture;
        private bool _renderRequest;
        private bool _initialized;

        private void Awake()
        {
            Init();
        }

        protected void Init()
        {
            if (_initialized)
                return;
            // Width keeps the screen's aspect at the configured height; for example, 1920x1080
            // with height 270 gives 480x270.
            _targetTexture = new RenderTexture(
                (int)(Screen.width * ((float)_textureHeight / Screen.height)),
                _textureHeight, 16, RenderTextureFormat.Default);
            _renderRequest = false;
            _initialized = true;
        }

        private void Start()
        {
            _blurScript = GetComponent<BlurOptimized>();
            _camera = Camera.main;
        }

        private void OnDestroy()
        {
            Destroy(_targetTexture);
        }

        [ContextMenu("Do render")]
        public void Render()
        {
            _renderRequest = true;
        }

        public void ClearRenderRequest()
        {
            _renderRequest = false;
        }

        public RenderTexture Texture
        {
            get
            {
                Init();
                return _targetTexture;
            }
        }

        private void LateUpdate()
        {
            if (_renderRequest || (_targetTexture != null && !_targetTexture.IsCreated()))
            {
                // The camera's mask and target are swapped only for this render and then restored,
                // so normal rendering continues unchanged.
                var prevMask = _camera.cullingMask;
                _camera.cullingMask = _cullingMask;
                _camera.targetTexture = _targetTexture;
                _camera.Render();
                _camera.targetTexture = null;
                _camera.cullingMask = prevMask;

                // The blur uses the same texture as both source and destination.
                _blurScript.OnRenderImage(_targetTexture, _targetTexture);

                _renderRequest = false;
            }
        }
    }
}
