using System;
using LorleDor.Exceptions;
using LorleDor.Gateway.v2;

namespace LorleDor.Events {
    /// Class used for returning the data from the UpdateUserDetails Complete event.
    public class UpdateUserDetailsCompleteEventArgs : System.EventArgs  {
        #region Fields
        private bool _success;
        private Account _account;
        private MessagingException _exception;
        #endregion

        #region Constructors

        //Default Constructor. 
        internal UpdateUserDetailsCompleteEventArgs() {
        }

        // Constructor from the result of an update user details request.
        internal UpdateUserDetailsCompleteEventArgs(SuccessReturn successReturn) {
            // A null return leaves every field at its default, so handlers see Success false and a
            // null Exception.
            if (successReturn != null) {
                _success = successReturn.Success;
                // The account comes from the return object, not from the caller's own account.
                _account = successReturn.AccountUsed;
                _exception = successReturn.Exception;
            }
        }
        #endregion

        #region Properties

        /// Flag describing success of request.
        public bool Success {
            get { return _success; }
            internal set { _success = value; }
        }

        /// Account instance of the account returned by the server.
        public Account AccountUsed {
            get { return _account; }
            internal set { _account = value; }
        }

        /// An exception generated either from the code or from an HTTP 
        /// error code.
        public MessagingException Exception {
            get { return _exception; }
            internal set { _exception = value; }
        }
        #endregion
    }
}
