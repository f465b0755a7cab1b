/*
 * A gateway action that asks to change the account password. GetPost checks the credentials and
 * the new password and then builds the request text. ProcessResponse turns the gateway reply into
 * a SuccessReturn. Both lock objLock, which comes from the base Action.
 */
using System;
using System.Text;

using LorleDor.Exceptions;
using LorleDor.Messaging;

namespace LorleDor.Gateway.v2 {

    internal class ChangePasswordAction : Action {

        private string _newPassword;

        public ChangePasswordAction(string newPassword) : this(newPassword, false) { }
        public ChangePasswordAction(string newPassword, bool testMode) : base(testMode) {
            _newPassword = newPassword;
        }

        public override ActionTypes ActionType {
			get { return ActionTypes.ChangePassword; }
		}

        internal override string GetPost(Account account) {
            // A blank user or password throws InvalidUserPassException before the new password is
            // checked.
            if (string.IsNullOrEmpty(account.User) || string.IsNullOrEmpty(account.Password))
                throw new InvalidUserPassException();

            // A new password that is null, empty or shorter than six characters throws
            // NoNewPasswordException, so "abc12" fails and "abc123" passes.
            if (string.IsNullOrEmpty(_newPassword) || _newPassword.Length < 6)
                throw new NoNewPasswordException();

            lock (objLock) {
                StringBuilder sb = new StringBuilder();
                // The request is newline-separated: a header line, USER=, PASSWORD= and VER=
                // lines, the NEWPASSWORD command with a space instead of "=", then a lone "."
                // line.
                sb.Append("m4u\n");
                sb.AppendFormat("USER={0}\n", account.User);
                sb.AppendFormat("PASSWORD={0}\n", account.Password);
                sb.AppendFormat("VER={0}\n", MessageController.VersionInformation);
                sb.AppendFormat("NEWPASSWORD {0}\n", _newPassword);
                sb.Append(".\n");

                return sb.ToString();
            }
        }

        internal override Return ProcessResponse(string Response) {
            lock (objLock)
            {
                try {
                    SuccessReturn response;
                    // In test mode the reply is ignored and success is reported; otherwise success
                    // means the parsed reply text starts with "OK".
                    if (TestMode) {
                        response = new SuccessReturn(true);
                    }
                    else {
                        response = ProcessResponse<SuccessReturn>(Response);
                        response.Success = response.ReturnText.StartsWith("OK");
                    }
                    return response;
                }
                catch (Exception e) {
                    throw e;
                }
            }
        }

		internal override Return ReturnException(MessagingException ex)
		{
			// Wraps a messaging failure in a SuccessReturn that carries the exception and uses its
			// message as the reply text.
			return new SuccessReturn() { Exception = ex, ReturnText = ex.Message }; 
		}
    }
}
