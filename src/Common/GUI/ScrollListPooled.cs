/*
 * A list that shows a window of at most _visibleRows rows over its data and reuses the same row
 * objects when the data or the scroll position changes. Rows carry a ScrolledListElement<T> and
 * are laid out from the top of the content, _rowHeight apart. ScrollTo puts an item offset rows
 * below the top; ScrolledToTop and ScrolledToBot tell, after each change, whether the first or the
 * last item is in view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class ScrollListPooled<T> : BaseInitializable
	{
		/// <summary>
		/// Prefab with a ScrolledListElement&lt;T&gt; on its root.
		/// </summary>
		[SerializeField]
		protected GameObject _rowPrefab;

		[SerializeField]
		protected RectTransform _content;

		[SerializeField]
		protected RectTransform _viewport;

		[SerializeField]
		protected int _visibleRows = 8;

		[SerializeField]
		protected float _rowHeight = 100f;

		protected BetterEvent<bool> ScrolledToTop = new BetterEvent<bool>();
		protected BetterEvent<bool> ScrolledToBot = new BetterEvent<bool>();

		private readonly List<ScrolledListElement<T>> _rows = new List<ScrolledListElement<T>>();
		private List<T> _data = new List<T>();
		private int _first;

		/// <summary>
		/// The viewport when the list has one, else the content it scrolls.
		/// </summary>
		protected RectTransform viewportIfExists
		{
			get { return _viewport != null ? _viewport : _content; }
		}

		public virtual void OnEnable()
		{
			ShowRows();
		}

		protected void LoadView(IEnumerable<T> data)
		{
			_data = data.ToList();
			_first = 0;

			while (_rows.Count < Mathf.Min(_visibleRows, _data.Count))
			{
				_rows.Add(Instantiate(_rowPrefab, _content).GetComponent<ScrolledListElement<T>>());
			}

			ShowRows();
		}

		protected void ScrollTo(int index, int offset)
		{
			_first = Mathf.Clamp(index - offset, 0, Mathf.Max(0, _data.Count - _visibleRows));
			ShowRows();
		}

		private void ShowRows()
		{
			for (int i = 0; i < _rows.Count; i++)
			{
				var row = _rows[i];
				bool used = _first + i < _data.Count;
				row.gameObject.SetActive(used);

				if (used)
				{
					row.SetData(null, _data[_first + i], _content);
					row.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -i * _rowHeight);
				}
			}

			ScrolledToTop.Invoke(_first == 0);
			ScrolledToBot.Invoke(_first + _visibleRows >= _data.Count);
		}
	}
}
