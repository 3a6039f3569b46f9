/*
 * One row of a scrolled list: SetData keeps the row's data in DataCache, places the row under the
 * list's content and calls Refresh, which each row type implements to show that data.
 */
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public abstract class ScrolledListElement<T> : MonoBehaviour
	{
		protected T DataCache;

		public virtual void SetData(ScrolledList<T> list, T data, Transform parentTransform)
		{
			DataCache = data;
			transform.SetParent(parentTransform, false);
			Refresh();
		}

		protected abstract void Refresh();
	}
}
