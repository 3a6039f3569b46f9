/*
 * What a modal window shows: header, content, where it sits on the screen, whether it has a close
 * button, and what runs when it closes. Default is a fresh set, so its fluent setters change only
 * the caller's copy.
 */
using System;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class ModalWindowParams
	{
		public string Header = string.Empty;
		public string Content = string.Empty;
		public TextAnchor Position = TextAnchor.MiddleCenter;
		public bool CloseEnable = true;
		public Action OnClosed;

		public static ModalWindowParams Default
		{
			get { return new ModalWindowParams(); }
		}

		public ModalWindowParams SetContent(string content)
		{
			Content = content;
			return this;
		}

		public ModalWindowParams SetCloseEnable(bool enable)
		{
			CloseEnable = enable;
			return this;
		}
	}
}
