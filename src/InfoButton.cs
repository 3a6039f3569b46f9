/*
 * Opens an info frame with a scale pop when the button is clicked and shrinks it on the next mouse
 * press anywhere. The frame stays active but is scaled to zero on enable. _buttonLocked is set by
 * the press that closes the frame and cleared only by the release, so while that press is held
 * ButtonDown does not reopen it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


    public class InfoButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject _infoFrame;
        private bool _isFrameOpen = false;

        [SerializeField]
        private Button _button;

        private bool _buttonLocked;

        //animation
        Tween _appearTween;
        Tween _disappearTween;

	private void Awake()
	{
		_button.onClick.AddListener(() => ButtonDown());
		// Opening scales to exactly 1, not to a stored size; both tweens start paused and are
		// replayed with Restart.
		_appearTween = _infoFrame.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).Pause().SetAutoKill(false);
		_disappearTween = _infoFrame.transform.DOScale(0, 0.3f).SetEase(Ease.OutQuart).Pause().SetAutoKill(false);
	}


        private void OnEnable()
        {
            _buttonLocked = false;
            _isFrameOpen = false;
            _infoFrame.SetActive(true);
            _infoFrame.transform.localScale = Vector3.zero;
        }

        public void ButtonDown()
        {
            if (!_buttonLocked)
            {
                _appearTween.Restart();
                _isFrameOpen = true;
            }
        }

        /// <summary>
        /// A press while open starts closing and locks the button; any release unlocks it.
        /// </summary>
        void Update()
        {
            if (_isFrameOpen && Input.GetMouseButtonDown(0))
            {
                _disappearTween.Restart();
                _isFrameOpen = false;
                _buttonLocked = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _buttonLocked = false;
            }
        }
    }
