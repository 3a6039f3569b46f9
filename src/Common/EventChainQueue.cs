using System;
using System.Collections.Generic;

namespace Zalvevex.Common
{
	/// <summary>
	/// A queue of events
	/// </summary>
	public class EventChainQueue
	{
		public delegate void ChainedEvent(Action completed);

		/// <summary>
		/// Events in the queue
		/// </summary>
		private List<ChainedEvent> _queue;

		/// <summary>
		/// Default constructor
		/// </summary>
		public EventChainQueue()
		{
			_queue = new List<ChainedEvent>();
		}

		/// <summary>
		/// Adds an event at the end of the queue
		/// </summary>
		public void Enqueue(ChainedEvent evt)
		{
			_queue.Add(evt);
		}

		/// <summary>
		/// Inserts an event into the front of the queue
		/// </summary>
		public void Push(ChainedEvent evt)
		{
			_queue.Insert(0, evt);
		}

		/// <summary>
		/// Notifies all the events one by one.
		/// </summary>
		public void NotifyAll(Action completed = null)
		{
			if (_queue.Count > 0)
				Notify(()=>NotifyAll(completed));
			else if (completed != null)
				completed();
		}

		/// <summary>
		/// Notify the very first ChainedEvent
		/// </summary>
		protected ChainedEvent Notify(Action notifyNext = null)
		{
			if (_queue.Count > 0)
			{
				ChainedEvent evt = _queue[0];
				_queue.RemoveAt (0);
				evt(notifyNext);
				return evt;
			}
			return null;
		}
	}
}
