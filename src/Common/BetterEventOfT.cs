/*
 * Works the same way as the parameterless event, but passes one argument of type T to every
 * subscriber. Subscribers are snapshotted into a buffer before dispatch, so changes made during
 * Invoke apply on the next call.
 */
using System;
using System.Collections.Generic;

namespace Zalvevex.Common
{

    public class BetterEvent<T>
    {
        List<Action<T>> _list;
        List<Action<T>> _buffer;

        public BetterEvent(int prealocate = 10)
        {
            _list = new List<Action<T>>(prealocate);
            _buffer = new List<Action<T>>();
        }

        public void Add(Action<T> callback)
        {
            _list.Add(callback);
        }

        public void Remove(Action<T> callback)
        {
            // List.Remove drops only the first matching delegate, so a callback added twice needs
            // two removals.
            _list.Remove(callback);
        }

        public void Invoke(T args)
        {
            _buffer.Clear();
            _buffer.AddRange(_list);

            for (int i = 0; i < _buffer.Count; i++)
            {
                _buffer[i].Invoke(args);
            }
        }
    }

}
