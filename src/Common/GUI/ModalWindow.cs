/*
 * A modal window made from the "UI/ModalWindow" prefab. Show fills the header (hidden when empty),
 * the content, the position of the frame, the close button, and one button per ButtonSetUp, made
 * from the prefab's inactive button template and named after its label. A button runs its action,
 * then closes the window if it is set to and the action did not show new content in it. ClosePanel
 * removes the window and runs the params' OnClosed once.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.Common.GUI
{
	public class ModalWindow : MonoBehaviour
	{
		[SerializeField]
		protected TextMeshProUGUI _header;

		[SerializeField]
		protected TextMeshProUGUI _content;

		/// <summary>
		/// The visible box, placed inside the window's full-screen rect by the params' Position.
		/// </summary>
		[SerializeField]
		protected RectTransform _frame;

		[SerializeField]
		protected Button _closeButton;

		/// <summary>
		/// Inactive button whose copies, made beside it, become the window's buttons.
		/// </summary>
		[SerializeField]
		protected Button _buttonTemplate;

		private readonly List<Button> _buttons = new List<Button>();
		private ModalWindowParams _params;
		private int _shownCount;
		private bool _closed;

		private void Awake()
		{
			_closeButton.onClick.AddListener(ClosePanel);
			_buttonTemplate.gameObject.SetActive(false);
		}

		public void Show(ModalWindowParams prms, params ButtonSetUp[] buttons)
		{
			_params = prms;
			_shownCount++;

			_header.gameObject.SetActive(!string.IsNullOrEmpty(prms.Header));
			_header.SetText(prms.Header ?? string.Empty);
			_content.SetText(prms.Content ?? string.Empty);
			Place(prms.Position);
			_closeButton.gameObject.SetActive(prms.CloseEnable);

			foreach (var old in _buttons)
			{
				old.gameObject.SetActive(false);
				Destroy(old.gameObject);
			}
			_buttons.Clear();

			foreach (var setup in buttons)
			{
				_buttons.Add(CreateButton(setup));
			}

			gameObject.SetActive(true);
		}

		public void ClosePanel()
		{
			if (_closed)
			{
				return;
			}

			_closed = true;
			ModalManager.Remove(this);
			gameObject.SetActive(false);
			Destroy(gameObject);

			if (_params != null && _params.OnClosed != null)
			{
				_params.OnClosed();
			}
		}

		private Button CreateButton(ButtonSetUp setup)
		{
			var button = Instantiate(_buttonTemplate, _buttonTemplate.transform.parent);
			button.name = setup.Text;
			button.GetComponentInChildren<TextMeshProUGUI>(true).SetText(setup.Text);

			if (setup.Sprite != null)
			{
				button.GetComponent<Image>().sprite = setup.Sprite;
			}

			button.onClick.AddListener(() => Click(setup));
			button.gameObject.SetActive(true);
			return button;
		}

		private void Click(ButtonSetUp setup)
		{
			if (_closed || setup.IgnoreWhenStack && !ModalManager.IsTop(this))
			{
				return;
			}

			int shownBefore = _shownCount;

			if (setup.OnClick != null)
			{
				setup.OnClick();
			}

			// An action that showed new content in this window keeps it open for that content.
			if (setup.CloseOnClick && shownBefore == _shownCount)
			{
				ClosePanel();
			}
		}

		private void Place(TextAnchor position)
		{
			var area = GetComponent<RectTransform>().rect;
			var box = _frame.rect;
			float freeX = (area.width - box.width) / 2f;
			float freeY = (area.height - box.height) / 2f;

			// TextAnchor names read row then column: UpperLeft ... LowerRight.
			string name = position.ToString();
			float x = name.EndsWith("Left") ? -freeX : name.EndsWith("Right") ? freeX : 0f;
			float y = name.StartsWith("Upper") ? freeY : name.StartsWith("Lower") ? -freeY : 0f;
			_frame.anchoredPosition = new Vector2(x, y);
		}
	}
}
