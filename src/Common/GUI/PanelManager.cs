/*
 * Keeps a stack of the panels under one UI canvas. Open closes every panel on the stack and opens
 * the given one alone; Push suspends the top panel and opens the given one over it; Pop closes the
 * top panel and resumes the one below. The last enabled manager is Current. TransitionsLocked is a
 * guard that screen buttons set while they start a transition; it is lifted at the end of the frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class PanelManager : Base
	{
		public static PanelManager Current { get; private set; }

		public static event Action CurrentManagerChanged = delegate { };

		public static bool TransitionsLocked { get; set; }

		/// <summary>
		/// The panel opened when the manager starts, if nothing was opened before.
		/// </summary>
		[SerializeField]
		protected Panel _startPanel;

		private readonly List<Panel> _stack = new List<Panel>();

		public Panel CurrentPanel
		{
			get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
		}

		protected override void Awake()
		{
			base.Awake();

			// Inactive panels too: most of them wait hidden until they are opened.
			foreach (var panel in GetComponentsInChildren<Panel>(true))
			{
				panel.Initialize(this);
			}
		}

		protected override void Start()
		{
			base.Start();

			if (_startPanel != null && CurrentPanel == null)
			{
				Open(_startPanel);
			}
		}

		private void OnEnable()
		{
			Current = this;
			CurrentManagerChanged();
		}

		private void OnDestroy()
		{
			if (Current == this)
			{
				Current = null;
			}
		}

		private void LateUpdate()
		{
			TransitionsLocked = false;
		}

		public void Open(Panel panel)
		{
			while (_stack.Count > 0)
			{
				CloseTop();
			}

			_stack.Add(panel);
			panel.OnOpen();
		}

		public void Push(Panel panel)
		{
			var below = CurrentPanel;
			if (below != null)
			{
				below.OnSuspend();
			}

			_stack.Add(panel);
			panel.OnOpen();
		}

		public void Pop()
		{
			if (_stack.Count == 0)
			{
				return;
			}

			CloseTop();

			var below = CurrentPanel;
			if (below != null)
			{
				below.OnResume();
			}
		}

		private void CloseTop()
		{
			var top = _stack[_stack.Count - 1];
			_stack.RemoveAt(_stack.Count - 1);
			top.OnClose();
		}
	}
}
