/*
 * Reports a pointer click on its object through the `clicked` callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalvevex
{
	public class Clickable : MonoBehaviour, IPointerClickHandler
	{
		public Action<PointerEventData> clicked;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (clicked != null)
			{
				clicked(eventData);
			}
		}
	}
}
