/*
 * Carries one log message string to event handlers. Message can be read and replaced, while Text
 * is a read-only view of the same field.
 */
using System;

namespace LorleDor.Diagnostics {
    
    /// EventArgs class for passing the data.
	public class LoggerEventArgs : EventArgs {
        private string _message;

        internal LoggerEventArgs(string message) {
            _message = message;
        }

        public string Message {
            get { return _message; }
            set { _message = value; }
        }

        public string Text {
            get { return _message; }
        }
	}
}
