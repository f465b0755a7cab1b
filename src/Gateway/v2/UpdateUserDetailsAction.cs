/*
 * Builds the newline-separated request for an account-details update and reads the reply. GetPost
 * needs a user and a password. It writes the header and version lines, then only the contact
 * fields that are set, and ends with MESSAGES and a single-dot line. ProcessResponse marks success
 * when the reply text starts with OK, and always in test mode. ReturnException wraps an exception
 * in a SuccessReturn that carries its message.
 */
namespace LorleDor.Gateway.v2
{
	using System;
	using System.Text;

	using Common;
	using Messaging;
	using Exceptions;

	internal class UpdateUserDetailsAction : Action
	{
		public UpdateUserDetailsAction()
			: this(false) { }
		public UpdateUserDetailsAction(bool testMode)
			: base(testMode) { }


		public override ActionTypes ActionType
		{
			get { return ActionTypes.UpdateDetails; }
		}
		internal override string GetPost(Account account)
		{
			// If either credential is null or empty, no request text is built at all.
			if (string.IsNullOrEmpty(account.User) ||
				string.IsNullOrEmpty(account.Password))
				throw new InvalidUserPassException();

			string getString;
			lock (objLock)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("m4u\n");
				sb.AppendFormat("USER={0}\n", account.User);
				sb.AppendFormat("PASSWORD={0}\n", account.Password);
				sb.AppendFormat("VER={0}\n", MessageController.VersionInformation);

				if (!string.IsNullOrEmpty(account.ContactEmail)) sb.AppendFormat("EMAIL={0}\n", account.ContactEmail);
				if (!string.IsNullOrEmpty(account.ContactPhone)) sb.AppendFormat("CONTACT={0}\n", account.ContactPhone);
				// NAME is sent when either part is set. Join leaves a stray space when one part is
				// empty, and Trim removes it, so only a last name of Lee gives NAME=Lee.
				if (!(string.IsNullOrEmpty(account.ContactFirstName) && string.IsNullOrEmpty(account.ContactLastName)))
					sb.AppendFormat("NAME={0}\n", string.Join(" ", new string[] { account.ContactFirstName, account.ContactLastName }).Trim());

				sb.Append("MESSAGES\n");
				sb.Append(".\n");
				getString = sb.ToString();
			}
			return getString;
		}

		internal override Return ProcessResponse(string Response)
		{
			SuccessReturn sr;

			lock (objLock)
			{
				try
				{
					if (this.TestMode)
						sr = new SuccessReturn(true);
					else
					{
						sr = ProcessResponse<SuccessReturn>(Response);
						// Success depends only on this prefix; any other reply text gives false.
						sr.Success = sr.ReturnText.StartsWith("OK");
					}
					return sr;
				}
				catch (Exception e)
				{
					throw e;
				}
			}
		}

		internal override Return ReturnException(MessagingException ex)
		{
			return new SuccessReturn() { Exception = ex, ReturnText = ex.Message };
		}

	}
}
