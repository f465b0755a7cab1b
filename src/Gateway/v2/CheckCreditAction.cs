/*
 * Builds the credit check request body for an account and parses the server's reply into a
 * CreditReturn, reading the balance out of the reply text. GetPost and ProcessResponse both run
 * under the base action's shared objLock, so building and parsing on one action happen one at a
 * time. In test mode the response is ignored and a fixed balance is returned.
 */
using System;
using System.Xml.Serialization;

namespace LorleDor.Gateway.v2 {
    internal class CheckCreditAction : Action {
        #region Constructors

        public CheckCreditAction()
            : this(false) {

        }

        public CheckCreditAction(bool testMode)
            : base(testMode) {
        }

        #endregion

        #region Overridden Properties

        public override LorleDor.Gateway.ActionTypes ActionType {
            get { return LorleDor.Gateway.ActionTypes.CheckCredit; }
        }

        #endregion

        #region Private/Internal Methods

        internal override string GetPost(Account account) {
            // Both user and password must be non-empty, and this check runs before the lock is
            // taken.
            if (String.IsNullOrEmpty(account.User) || String.IsNullOrEmpty(account.Password))
                throw new LorleDor.Exceptions.InvalidUserPassException();

            string sRtn;
            lock (objLock) {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("m4u\n");
                sb.AppendFormat("USER={0}\n", account.User);
                sb.AppendFormat("PASSWORD={0}\n", account.Password);
                sb.AppendFormat("VER={0}\n", LorleDor.Messaging.MessageController.VersionInformation);
                // The body has one line per field, then a MESSAGES line with no message lines
                // after it, and ends with a line holding only a dot.
                sb.Append("MESSAGES\n");
                sb.Append(".\n");
                sRtn = sb.ToString();
            }
            return sRtn;
        }

        internal override LorleDor.Gateway.Return ProcessResponse(string Response) 

        { 
            lock (objLock) {
                if (TestMode) {
                    CreditReturn retTest = new CreditReturn();
                    retTest.Success = true;
                    retTest.Balance = 100000;
                    return retTest;
                }
                else {
                    CreditReturn ret = ProcessResponse<CreditReturn>(Response);
                    if (!string.IsNullOrEmpty(ret.ReturnText) && ret.ReturnText.Contains("credits remaining")) {
                        // The number starts at index 3 and runs to the first space at or after
                        // index 4. For example, "AB 1234 credits remaining" gives "1234" and
                        // Balance 1234. Int32.Parse throws if that slice is not a number.
                        string sBalance = ret.ReturnText.Substring(3, ret.ReturnText.IndexOf(' ', 4) - 3);
                        ret.Balance = Int32.Parse(sBalance.Trim());
                        ret.Success = true;
                    }
                    return ret;
                }
            }
        }

        internal override LorleDor.Gateway.Return ReturnException(LorleDor.Exceptions.MessagingException ex) {
            // Hands back a failure as a CreditReturn carrying the error and its message, instead
            // of throwing.
            return new CreditReturn() { Exception = ex, ReturnText = ex.Message };
        }

        
        #endregion
    }
}
