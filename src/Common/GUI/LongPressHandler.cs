/*
 * Raises onLongPress once when a press on its object is held for _holdSeconds (unscaled time);
 * releasing earlier raises nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Zalvevex.Common.GUI
{
	public class LongPressHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public UnityEvent onLongPress = new UnityEvent();

		[SerializeField]
		protected float _holdSeconds = 1f;

		private bool _pressed;
		private float _held;

		public void OnPointerDown(PointerEventData eventData)
		{
			_pressed = true;
			_held = 0f;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_pressed = false;
		}

		private void Update()
		{
			if (!_pressed)
			{
				return;
			}

			_held += Time.unscaledDeltaTime;

			if (_held >= _holdSeconds)
			{
				_pressed = false;
				onLongPress.Invoke();
			}
		}
	}
}
