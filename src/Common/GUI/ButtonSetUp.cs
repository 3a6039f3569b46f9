/*
 * One button of a modal window: its label, what it does, an optional sprite, whether the click
 * closes the window, and whether the button ignores clicks while another modal window is stacked
 * over its own. Default is a plain OK button that only closes the window.
 */
using System;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class ButtonSetUp
	{
		public readonly string Text;
		public readonly Action OnClick;
		public readonly Sprite Sprite;
		public readonly bool CloseOnClick;
		public readonly bool IgnoreWhenStack;

		public ButtonSetUp(string text, Action onClick = null, Sprite sprite = null, bool closeOnClick = true, bool ignoreWhenStack = true)
		{
			Text = text;
			OnClick = onClick;
			Sprite = sprite;
			CloseOnClick = closeOnClick;
			IgnoreWhenStack = ignoreWhenStack;
		}

		public static ButtonSetUp Default
		{
			get { return new ButtonSetUp(LocalizationManager.GetLocalizedText("Ok")); }
		}
	}
}
