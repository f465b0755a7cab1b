/*
 * Carries one text message for an asynchronous status event; only code in the same assembly can
 * create one.
 */
using System;

namespace LorleDor.Gateway.ASync
{
    class ASyncStatusEventArgs : EventArgs
    {
        private string _message;
        internal ASyncStatusEventArgs(string message)
        {
            _message = message;
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
