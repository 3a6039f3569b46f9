/*
 * Shows the equipped skin in the main menu: sets up the dolphin presentation while the menu is
 * open, again when another skin is equipped, and pauses it (the model is removed) when the menu
 * closes.
 */
using UnityEngine;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public class ProgressionMenuPreview : MonoBehaviour
	{
		[SerializeField]
		private Panel _menu;

		[SerializeField]
		private IntroDolphinPresentation _presentation;

		private void Awake()
		{
			_menu.Opened += _presentation.Setup;
			_menu.Closed += _presentation.Pause;
			SkinManager.SkinPicked.Add(SkinPicked);
		}

		private void SkinPicked(GameObject model)
		{
			if (this != null && _menu.gameObject.activeInHierarchy)
			{
				_presentation.Setup();
			}
		}
	}
}
