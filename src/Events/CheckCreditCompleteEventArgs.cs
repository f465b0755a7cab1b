using System;
using LorleDor.Exceptions;
using LorleDor.Gateway.v2;
namespace LorleDor.Events {
    /// Class used for returning the data from the CheckCredit Complete Event.
    public class CheckCreditCompleteEventArgs : System.EventArgs {
        #region Fields
        /// <summary>
        /// With the default constructor these stay 0, false and null, which reads as a failed
        /// check.
        /// </summary>
        private int _balance;
        private bool _success;
        private Account _account;
        private MessagingException _exception;
        #endregion

        #region Constructors

        //Default Constructor. 
        internal CheckCreditCompleteEventArgs() {
        }

        // Constructor for a successful check credit request.
        internal CheckCreditCompleteEventArgs(int balance) {
            // A known balance means the request succeeded, so Success is set without a return
            // object.
            _balance = balance;
            _success = true;
        }

        // Constructor from the result of a check credit request.
        internal CheckCreditCompleteEventArgs(CreditReturn creditReturn) {
            // A null return leaves every field at its default, so handlers see a failure and not
            // an exception.
            if (creditReturn != null) {
                _balance = creditReturn.Balance;  
                _success = creditReturn.Success;
                _account = creditReturn.AccountUsed;
                _exception = creditReturn.Exception;
            }
        }
        #endregion

        #region Properties

        /// Balance of the account.
        public int Balance {
            get { return _balance; }
            internal set { _balance = value; }
        }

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
