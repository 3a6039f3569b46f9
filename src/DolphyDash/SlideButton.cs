/*
 * Calls Show on the assigned panel on every click of this object's Button, even if the panel is
 * already shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Button))]
	public class SlideButton : MonoBehaviour
	{
		[SerializeField]
		RectTransformFlyIn Panel;
		public float From;
		public float To;
		public bool IsHorizontal;
		Button _button;

		void Awake()
		{
			_button = GetComponent<Button>();
			// This also drops any listeners set in the inspector.
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(Clicked);
		}


		private void Clicked()
		{
			Panel.Show();
		}
	}
}
