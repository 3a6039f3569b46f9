/*
 * Plays a scale pop-in on this object each time its nearest parent Panel raises Opened; a parent
 * Panel must exist when Awake runs.
 */
using DG.Tweening;
using Zalvevex.Common.GUI;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class PanelTween : Common.Base
	{
		Panel _panel;
		Tweener _inTween;
		float Duration = 0.4f;

		protected override void Awake()
		{
			base.Awake();
			FindFirstParentPanel();
			_panel.Opened += Panel_Opened;
			SetupTweens();
		}

		private void FindFirstParentPanel()
		{
			_panel = GetComponentInParent<Panel>();
		}

		private void SetupTweens()
		{
			// From() makes the tween grow from 0 to the current scale; SetUpdate(true) ignores
			// Time.timeScale, and disabling auto-kill keeps it reusable via Restart.
			_inTween = transformCached
				.DOScale(0, Duration)
				.From()
				.SetEase(Ease.OutBack)
				.SetAutoKill(false)
				.SetUpdate(true)
				.Pause();
		}

		private void Panel_Opened()
		{
			_inTween.Restart();
		}
	}
}
