using System;
using LorleDor.Common;
using LorleDor.Exceptions;
using LorleDor.Gateway.ActionResult;
using LorleDor.Gateway.v2;

namespace LorleDor.Events {
    /// <summary>
    ///  Class used for returning the data from the SentMessages Event completion handler.
    /// </summary>
    public class SendMessagesCompleteEventArgs : System.EventArgs  {
        /// <summary>
        /// Every public property reads and writes this result object, so the event arguments and
        /// the result always agree.
        /// </summary>
        private SendMessagesResult _sendMessagesResult;

        #region Constructors
        /// <summary>
        /// Used when there is no gateway reply to report.
        /// </summary>
        internal SendMessagesCompleteEventArgs() {
            _sendMessagesResult = new SendMessagesResult();
        }

        internal SendMessagesCompleteEventArgs(bool success) {
            _sendMessagesResult = new SendMessagesResult(success);
        }

        /// <summary>
        /// Takes messages, success flag, account and exception from the gateway's send reply.
        /// </summary>
        internal SendMessagesCompleteEventArgs(SentMessagesReturn sendMessagesReturn) {
            _sendMessagesResult = new SendMessagesResult(sendMessagesReturn);
        }
        #endregion

        #region Properties

        /// List of Messages which have been sent or failed sending depending on the Success flag.
        public MessageQueue Messages {
            get { return _sendMessagesResult.Messages; }
            internal set { _sendMessagesResult.Messages = value; }
        }

        /// Flag to check is some or all Messages have sent successfully.
        public bool Success {
            get { return _sendMessagesResult.Success; }
            internal set { _sendMessagesResult.Success = value; }
        }

        /// Account instance of the account returned by the server.
        public Account AccountUsed {
            get { return _sendMessagesResult.AccountUsed; }
            internal set { _sendMessagesResult.AccountUsed = value; }
        }

        /// An exception generated either from the code or from an HTTP error code.
        public MessagingException Exception {
            get { return _sendMessagesResult.Exception; }
            internal set { _sendMessagesResult.Exception = value; }
        }
        #endregion
    }
}
