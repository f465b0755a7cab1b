using System;
using LorleDor.Common;
using LorleDor.Exceptions;
using LorleDor.Gateway.ActionResult;
using LorleDor.Gateway.v2;
using LorleDor.Gateway.xml;

namespace LorleDor.Events {
    /// Class used for returning the data from the CheckReplies complete event.
    public class CheckRepliesCompleteEventArgs : System.EventArgs {
        /// <summary>
        /// Every public property reads and writes this result object, so the event arguments and
        /// the result always agree.
        /// </summary>
        private CheckRepliesResult _checkRepliesResult;

        #region Constructors
        //empty failure constructor
        internal CheckRepliesCompleteEventArgs() {
            // Used for a failure with no gateway reply; Success keeps the result's default.
            _checkRepliesResult = new CheckRepliesResult();
        }

        // Constructor for a check replies request.
        internal CheckRepliesCompleteEventArgs(Gateway.v2.RepliesReturn repliesReturn) {
            // Copies the parsed replies and delivery reports into the result.
            _checkRepliesResult = new CheckRepliesResult(repliesReturn);
        }
        #endregion

        #region Properties

        /// List of Message objects received from the server.
        public MessageList Messages {
            get { return _checkRepliesResult.Messages; }
            internal set { _checkRepliesResult.Messages = value; }
        }

        /// List of DeliveryReports objects received from the server.
        public MessageList DeliveryReports {
            // Delivery reports are kept apart from incoming replies, although both use the
            // MessageList type.
            get { return _checkRepliesResult.DeliveryReports; }
            internal set { _checkRepliesResult.DeliveryReports = value; }
        }

        /// Flag describing if the request was completed successfully.
        public bool Success {
            get { return _checkRepliesResult.Success; }
            internal set { _checkRepliesResult.Success = value; }
        }

        /// Account instance of the account returned by the server.
        public Account AccountUsed {
            get { return _checkRepliesResult.AccountUsed; }
            internal set { _checkRepliesResult.AccountUsed = value; }
        }

        /// An exception generated either from the code or from an HTTP error code.
        public MessagingException Exception {
			get { return _checkRepliesResult.Exception; }
			internal set { _checkRepliesResult.Exception = value; }
		}
        #endregion
    }
}
