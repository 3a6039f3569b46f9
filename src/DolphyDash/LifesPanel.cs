/*
 * Keeps one pooled icon for each remaining life in a panel. Awake subscribes to the life-lost and
 * game-start events, builds icons for the current life count and prewarms the pool with three.
 * Each game start clears and rebuilds the whole row. Each lost life returns the most recently
 * added icon to the pool. The stack holds the icons that are currently shown, so popping it is how
 * icons are removed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace Zalvevex.DolphyDash
{
	public class LifesPanel : Common.Base
	{
		[SerializeField]
		private GameObject _lifeIconPrefab;

		[SerializeField]
		private Transform _lifesPanel;

		/// <summary>
		/// The constant only sets the stack's starting capacity; the stack still grows past three
		/// lives.
		/// </summary>
		private Stack<GameObject> _spawnedIcons = new Stack<GameObject>(LifeIconsPrewarm);

		private Button _buttonComponent;

		private const int LifeIconsPrewarm = 3;


		protected override void Awake ()
		{
			base.Awake ();
			PlayerHealthComponent.LifeLost.Add (LifeLostCallback);
			GameMaster.GameStarted.Add (SetUpLifesPanel);
			SetUpLifesPanel ();
			Common.Manager<Common.ObjectPoolManager>.Instance.PrewarmPrefab (_lifeIconPrefab, LifeIconsPrewarm);
		}

		private void SetUpLifesPanel ()
		{
			DeattachAllIcons();
			// With LifesCount 3, this leaves three icons on the stack after the icons from an
			// earlier game are returned.
			for (int i = 0; i < Common.Manager<PlayerHealthComponent>.Instance.LifesCount; i++) {
				AttachIcon ();
			}
		}

		private void AttachIcon ()
		{
			GameObject lifeIcon = Common.ObjectPoolManager.CreatePooled(_lifeIconPrefab);
			lifeIcon.SetActive(true);
			_spawnedIcons.Push (lifeIcon);
			// Reparents only when needed; false keeps the icon's local layout values under the
			// panel.
			if (lifeIcon.transform.parent != _lifesPanel)
				lifeIcon.transform.SetParent (_lifesPanel, false);
		}

		private void LifeLostCallback ()
		{
			DeattachIcon ();
		}

		private void DeattachAllIcons ()
		{
			while (_spawnedIcons.Count > 0) {
				GameObject icon = _spawnedIcons.Pop();
				Common.ObjectPoolManager.DestroyPooled(icon);
			}
		}

		private void DeattachIcon ()
		{
			// Life-lost events that arrive when no icons are left are ignored.
			if (_spawnedIcons.Count > 0) {
				GameObject icon = _spawnedIcons.Pop ();
				Common.ObjectPoolManager.DestroyPooled (icon);
			}
		}
	}
}
