/*
 * A list that shows one row per data item: LoadView drops the rows it showed before and makes a
 * row from the row prefab for each item, under the content transform, in the data's order.
 * While the list is hidden it keeps the data and makes the rows when it is shown again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class ScrolledList<T> : MonoBehaviour
	{
		/// <summary>
		/// Prefab with a ScrolledListElement&lt;T&gt; on its root.
		/// </summary>
		[SerializeField]
		protected GameObject _elementPrefab;

		[SerializeField]
		protected Transform _content;

		protected readonly List<ScrolledListElement<T>> _elements = new List<ScrolledListElement<T>>();

		private IEnumerable<T> _hiddenData;

		private void OnEnable()
		{
			if (_hiddenData != null)
			{
				LoadView(_hiddenData);
			}
		}

		public void LoadView(IEnumerable<T> data)
		{
			_hiddenData = gameObject.activeInHierarchy ? null : data;
			if (_hiddenData != null)
			{
				return;
			}

			foreach (var old in _elements)
			{
				old.gameObject.SetActive(false);
				Destroy(old.gameObject);
			}
			_elements.Clear();

			foreach (var item in data)
			{
				var element = Instantiate(_elementPrefab, _content).GetComponent<ScrolledListElement<T>>();
				element.SetData(this, item, _content);
				_elements.Add(element);
			}
		}
	}
}
