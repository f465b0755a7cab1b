/*
 * Tells the gateway that the replies already fetched were received. GetPost builds the text
 * request and ProcessResponse reads the answer, both under the base class lock objLock. In test
 * mode the answer is not parsed and success is reported.
 */
using System;
using System.Text;
using LorleDor.Exceptions;
using LorleDor.Messaging;

namespace LorleDor.Gateway.v2
{
    class ConfirmRepliesAction : Action
    {
        public ConfirmRepliesAction()
            : this(false) { }

        public ConfirmRepliesAction(bool testMode) 
            : base(testMode) { }

        public override ActionTypes ActionType
        {
            get { return ActionTypes.ConfirmReplies; }
        }
        
        internal override string GetPost(Account account)
        {
            // This check runs before the lock, so a missing user or password never reaches the
            // post.
            if (string.IsNullOrEmpty(account.User) || string.IsNullOrEmpty(account.Password))  throw new InvalidUserPassException();
            
            lock (objLock)
            {
                StringBuilder sb = new StringBuilder();

                // The request is line-based: a header line, the credentials, the version, the
                // command, and a lone dot that ends it.
                sb.Append("m4u\n");
                sb.AppendFormat("USER={0}\n", account.User);
                sb.AppendFormat("PASSWORD={0}\n", account.Password);
                sb.AppendFormat("VER={0}\n", MessageController.VersionInformation);
                sb.Append("CONFIRM_RECEIVED\n");
                sb.Append(".\n");

                return sb.ToString();
            }

        }

        internal override Return ProcessResponse(string Response)
        {
            lock (objLock)
            {
                SuccessReturn ret;

                try
                {
                    if (TestMode)
                        ret = new SuccessReturn(true);
                    else
                    {
                        ret = ProcessResponse<SuccessReturn>(Response);

                        // Only return value 100 counts as success; any other code marks the return
                        // as failed.
                        if (ret.ReturnValue == 100) //Success...
                            ret.Success = true;
                        else
                            ret.Success = false;
                    }

                    return ret;

                }
                catch (Exception e) 
                {
                    throw e;

                }

            }
        }

        internal override Return ReturnException(MessagingException ex)
        {
            // Carries the exception and its message in a SuccessReturn, so callers get the same
            // return type as from a parsed response.
            return new SuccessReturn { Exception = ex, ReturnText = ex.Message };
        }

    }

}
