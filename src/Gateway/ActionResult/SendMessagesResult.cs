/*
 * Builds the outcome of a send operation, either from plain success and account flags or by
 * copying success, account, exception and sent items from a gateway return.
 */
using LorleDor.Gateway.v2;
using LorleDor.Common;
using System;
using System.Windows.Forms;
using LorleDor.Resources;

namespace LorleDor.Gateway.ActionResult
{
    public class SendMessagesResult : ActionResult
    {
        private MessageQueue _messages = new MessageQueue();

        internal SendMessagesResult()
        {
        }
        internal SendMessagesResult(bool success)
        {
            Success = success;
        }
        internal SendMessagesResult(bool success, Account account)
        {
            Success = success;
            AccountUsed = account;
        }

        /// <summary>
        /// A null return leaves every value at its default, with an empty message queue. On
        /// success, the balance reported by the gateway is written onto the returned account object
        /// itself, so any other holder of that account sees the new balance.
        /// </summary>
        internal SendMessagesResult(SentMessagesReturn sendMessagesReturn)
        {
            if (sendMessagesReturn != null)
            {
                Success = sendMessagesReturn.Success;
                AccountUsed = sendMessagesReturn.AccountUsed;
                Exception = sendMessagesReturn.Exception;
                Messages = sendMessagesReturn.SentItems;
                if (sendMessagesReturn.Success == true)
                {
                    AccountUsed.Balance = sendMessagesReturn.Balance;
                }
            }
        }

        public MessageQueue Messages
        {
            get { return _messages; }
            internal set { _messages = value; }
        }
    }

}
