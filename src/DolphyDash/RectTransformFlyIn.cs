/*
 * Slides a panel in and out through two named Animation clips, toggled by the assigned button.
 * Each enable snaps the panel to StartingAnchorPositionY and marks it hidden, so the first click
 * afterwards plays PanelInAnimation.
 */
using Zalvevex.Common;
using UnityEngine;
using UnityEngine.UI;


namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Animation))]
	public class RectTransformFlyIn : MonoBehaviour
	{
		[SerializeField]
		private Button _openCloseButton;
		private Animation _anim;
		private RectTransform _rectTransform;
		/// <summary>
		/// Records which clip was played last, not whether it has finished; outside calls to Show
		/// and Hide, as from SlideButton, keep it in step.
		/// </summary>
		private bool isHidden;
		public float StartingAnchorPositionY = -473.64f;

		private void Awake()
		{
			_anim = GetComponent<Animation>();
			// Removing listeners first makes Clicked the button's only handler, including over
			// ones set in the inspector.
			_openCloseButton.onClick.RemoveAllListeners();
			_openCloseButton.onClick.AddListener(Clicked);
			_rectTransform = GetComponent<RectTransform>();
		}



		private void OnEnable()
		{
			SlideDown();
		}

		public void Show()
		{
			isHidden = false;
			_anim.Play("PanelInAnimation");
		}

		public void Hide()
		{
			isHidden = true;
			_anim.Play("PanelOutAnimation");
		}

		private void SlideDown()
		{
			isHidden = true;
			_rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x, StartingAnchorPositionY);
		}

		private void Clicked()
		{
			if (isHidden)
				Show();
			else
				Hide();
		}
	}
}
