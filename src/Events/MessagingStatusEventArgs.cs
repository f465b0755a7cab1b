using System;
using LorleDor.Exceptions;

namespace LorleDor.Events {
    public class MessagingStatusEventArgs : System.EventArgs {
        private string _message;
        private MessagingException _exception;

        #region Constructors
        /// <summary>
        /// Status without an error; Exception stays null.
        /// </summary>
        internal MessagingStatusEventArgs(string message) {
            _message = message;
        }

        internal MessagingStatusEventArgs(MessagingException exception) {
            // The message gets an "Error:" prefix so status text alone shows a failure.
            _message = "Error:" + exception.Message;
            _exception = exception;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Text describing the current state.
        /// </summary>
        public string Message {
            get { return _message; }
            internal set { _message = value; }
        }

        /// An exception generated either from the code or from an HTTP error code.
        public MessagingException Exception{
            get { return _exception; }
            internal set { _exception = value; }
        }
        #endregion
    }
}
