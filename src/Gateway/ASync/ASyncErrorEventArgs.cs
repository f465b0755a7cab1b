/*
 * Event data pairing an exception with the IAction it concerns; both are set by the constructor
 * and can be replaced through the properties.
 */
using System;

namespace LorleDor.Gateway.ASync
{
    internal class ASyncErrorEventArgs : System.EventArgs
    {
        private Exception _ex;
        private IAction _action;

        internal ASyncErrorEventArgs(Exception ex, IAction action)
        {
            _ex = ex;
            _action = action;
        }

        public Exception Ex
        {
            get { return _ex; }
            set { _ex = value; }
        }

        public IAction Action
        {
            get { return _action; }
            set { _action = value; }
        }
    }
}
