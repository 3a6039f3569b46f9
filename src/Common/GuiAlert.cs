/*
 * ModalAlert shows a centred, closable modal window built from a stored header and body, and hands
 * the caller's completion callback to the window's close event. ModalWindowPosition gives names to
 * three Unity text anchors used for placing such windows.
 */
using System;
using Zalvevex.Common.GUI;
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
    /// Represents modal window with accept button.
    /// </summary>
	[Serializable]
	public class ModalAlert : Alert
	{
		#region Fields

        /// <summary>
        /// Modal body.
        /// </summary>
		[SerializeField]
		string _description;

        /// <summary>
        /// Modal header.
        /// </summary>
		[SerializeField]
		string _header;

		#endregion

		#region Constructor

		public ModalAlert (string header, string description)
		{
			_header = header;
			_description = description;
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Shows the window.
		/// </summary>
		/// <param name="completed">Callback to complete modal window.</param>
		public override void Show (Action completed)
		{
			var prms = new ModalWindowParams () {
				Content = _description,
				Header = _header,
				Position = ModalWindowPosition.Middle,
				CloseEnable = true,
			};

			// The caller's completion goes through the window's close callback, so it is tied to
			// closing and not to Show returning.
			prms.OnClosed = completed;

			var modalWindow = ModalManager.PushWindow ();
			modalWindow.Show (prms, ButtonSetUp.Default);
		}

		#endregion
	}
}

namespace Zalvevex.Common.GUI
{
	/// <summary>
	/// Each property maps a placement name to the centred text anchor for the middle, the top or
	/// the bottom.
	/// </summary>
	public static class ModalWindowPosition
	{
		static public TextAnchor Middle
		{
			get
			{
				return TextAnchor.MiddleCenter;
			}
		}

		static public TextAnchor Top
		{
			get
			{
				return TextAnchor.UpperCenter;
			}
		}

		static public TextAnchor Bottom
		{
			get
			{
				return TextAnchor.LowerCenter;
			}
		}
	}
}
