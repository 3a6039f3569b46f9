/*
 * Preview button that deactivates its own GameObject when Init is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Button))]
	public class ReplayKitPreviewButton : Common.BaseInitializable
	{
		private Button _buttonComponent;

		public override void Init ()
		{
			gameObject.SetActive (false);
		}

		private void OnEnable ()
		{

		}

		private void ButtonClicked()
		{
		}

	}
}
