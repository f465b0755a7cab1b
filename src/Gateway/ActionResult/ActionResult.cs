/*
 * Results handed back for gateway actions. The abstract base holds a success flag, the account
 * used and any MessagingException, and its setters are internal, so only this assembly fills them.
 * A result is built empty, from a flag and an account, or copied from a v2 SuccessReturn, and
 * ConfirmRepliesResult offers all three routes.
 */
using System;
using LorleDor.Exceptions;
using LorleDor.Gateway;
using LorleDor.Common;

namespace LorleDor.Gateway.ActionResult
{
	public abstract class ActionResult
	{
		private bool _success;
		private Account _account;
		private MessagingException _exception;

		internal ActionResult()
		{
		}
		internal ActionResult(bool success, Account account)
		{
			Success = success;
			AccountUsed = account;
		}
		/// <summary>
		/// A null successReturn leaves every property at its default: Success false, AccountUsed
		/// and Exception null.
		/// </summary>
		internal ActionResult(LorleDor.Gateway.v2.SuccessReturn successReturn)
		{
			if (successReturn != null)
			{
				Success = successReturn.Success;
				AccountUsed = successReturn.AccountUsed;
				Exception = successReturn.Exception;
			}
		}
		public bool Success
		{
			get { return _success; }
			internal set { _success = value; }
		}

		public Account AccountUsed
		{
			get { return _account; }
			internal set { _account = value; }
		}
		public MessagingException Exception
		{
			get { return _exception; }
			internal set { _exception = value; }
		}
	}

	public class ConfirmRepliesResult : ActionResult
	{
		internal ConfirmRepliesResult() : base()
		{
		}
		internal ConfirmRepliesResult(bool success, Account account) : base(success,account)
		{
		}
		internal ConfirmRepliesResult(LorleDor.Gateway.v2.SuccessReturn successReturn) : base(successReturn)
		{
		}
	}
}
