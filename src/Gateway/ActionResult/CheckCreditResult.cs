/*
 * Turns a credit check reply into a result, copying the balance both onto the result and onto the
 * account the reply reports.
 */
using LorleDor.Gateway.v2;

namespace LorleDor.Gateway.ActionResult {
    public class CheckCreditResult : ActionResult {
        private int _balance;

        internal CheckCreditResult(bool success, Account account)
            : base(success, account) {
        }

        internal CheckCreditResult(CreditReturn creditReturn)
            : base(creditReturn) {
            // A null or failed reply leaves Balance at 0 and the account untouched; only a
            // successful reply updates both.
            if (creditReturn != null && creditReturn.Success) {
                Balance = creditReturn.Balance;
                AccountUsed.Balance = creditReturn.Balance;
            }
        }

        public int Balance {
            get { return _balance; }
            internal set { _balance = value; }
        }
    }
}
