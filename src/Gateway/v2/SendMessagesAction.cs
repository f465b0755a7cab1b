/*
 * Posts a queue of outgoing messages to the gateway and records the outcome on those same message
 * objects. GetPost writes the request text. ProcessResponse parses the reply, reads any credit
 * balance from it and sets the send and delivery status of every message. Both run under the base
 * class lock objLock.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using LorleDor.Common;
using LorleDor.Messaging;
using LorleDor.Exceptions;

namespace LorleDor.Gateway.v2
{
    class SendMessagesAction : Action
    {
        MessageQueue _messages;

        internal SendMessagesAction(MessageQueue messages)
            : this(messages, false) { }

        internal SendMessagesAction(MessageQueue messages, bool testMode) 
            : base (testMode)
        {
            _messages = messages;
        }

        public override ActionTypes ActionType
        {
            get { return ActionTypes.SendMessages; }
        }

        internal override string GetPost(Account account)
        {
            if (string.IsNullOrEmpty(account.User) || string.IsNullOrEmpty(account.Password))  throw new InvalidUserPassException();

            lock (objLock)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("m4u\n");
                sb.AppendFormat("USER={0}\n", account.User);
                sb.AppendFormat("PASSWORD={0}\n", account.Password);
                sb.AppendFormat("VER={0}\n", MessageController.VersionInformation);
                // The CONTENT_TYPE and FLAGS lines appear only when the shared MessageController
                // settings are non-empty.
                if (!string.IsNullOrEmpty(MessageController.MessageContentType))
                    sb.AppendFormat("CONTENT_TYPE={0}\n", MessageController.MessageContentType);
                if (!string.IsNullOrEmpty(MessageController.MessageFlags))
                    sb.AppendFormat("FLAGS={0}\n", MessageController.MessageFlags);
                sb.Append("MESSAGES2.0\n");

                // One line per message, in queue order, taken from each message's PostString.
                foreach (MessageOut message in _messages)
                    sb.Append(message.PostString() + "\n");

                sb.Append(".\n");

                return sb.ToString();
            }

        }

        internal override Return ProcessResponse(string Response)
        {
            lock (objLock)
            {
                SentMessagesReturn ret;

                try
                {
                    ret = ProcessResponse<SentMessagesReturn>(Response);
                    // In test mode the send counts as successful whatever the text says.
                    ret.Success = TestMode || ret.ReturnText.StartsWith("OK");

                    //Enable balance returned to client....assume it's not negative
                    //Highly doubful balance will be more than 9 digits.
                    if (ret.ReturnText.Contains("credits remaining"))
                    {
                        // Worked example: for "OK 1234 credits remaining" the next space after
                        // index 4 is at 7, so Substring(3, 5) gives "1234 " and Trim leaves 1234.
                        // A non-numeric or out-of-range value makes Convert.ToInt32 throw.
                        string sbal = ret.ReturnText.Substring(3, ret.ReturnText.IndexOf(' ', 4) - 2);
                        ret.Balance = Convert.ToInt32(sbal.Trim());
                    }

                    // SentItems is the same queue, so the status changes below are visible to
                    // whoever holds it.
                    ret.SentItems = _messages;
                    if (ret.Success)
                    {
                        _messages.SetAllSendStatus(MessageSendStatus.Sent);
                        _messages.SetAllDeliveryStatus(MessageDeliveryStatus.Pending);
                    }
                    else
                    {
                        _messages.SetAllSendStatus(MessageSendStatus.SendFailed);
                        // Rebuilds the exception with the original posted text and the gateway's
                        // own reply text, so the caller sees what the server said.
                        if (ret.Exception is UnrecognizedErrorException && !string.IsNullOrEmpty(ret.ReturnText))
                        {
                            UnrecognizedErrorException ex = (UnrecognizedErrorException)ret.Exception;
                            ret.Exception = new UnrecognizedErrorException(ex.Posted, ActionTypes.SendMessages, ret.ReturnText);
                        }

                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        internal override Return ReturnException(MessagingException ex)
        {
            // Attaches the queue even on failure, so callers know which messages were involved.
            // Message statuses are left as they were on this path.
            return new SentMessagesReturn { Exception = ex, ReturnText = ex.Message, SentItems = _messages };

        }


    }
}
