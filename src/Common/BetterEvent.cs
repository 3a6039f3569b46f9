/*
 * Holds a list of parameterless callbacks. Invoke copies them into a reused buffer before calling
 * each one in order, so a callback may Add or Remove subscribers without changing the pass already
 * under way.
 */
using System;
using System.Collections.Generic;

namespace Zalvevex.Common
{
    public class BetterEvent
    {
        private List<Action> _list;
        private List<Action> _buffer;

        public BetterEvent( int prealocate = 10 )
        {
            _list = new List<Action>( prealocate );
            _buffer = new List<Action>();
        }

        /// <summary>
        /// Duplicates are kept, so a callback added twice runs twice per Invoke.
        /// </summary>
        public void Add( Action callback )
        {
            _list.Add( callback );
        }

        public void Remove( Action callback )
        {
            _list.Remove( callback );
        }

        public void Invoke()
        {
            // Changes made by callbacks during this pass apply from the next Invoke.
            _buffer.Clear();
            _buffer.AddRange( _list );
            for ( int i = 0; i < _buffer.Count; i++ )
            {
                _buffer[i].Invoke();
            }
        }
    }
}
