/*
 * Result of updating user details, built either from a success flag and an account or by copying a
 * v2 SuccessReturn.
 */
using LorleDor.Exceptions;
using LorleDor.Gateway;
using LorleDor.Common;

namespace LorleDor.Gateway.ActionResult
{
	public class UpdateUserDetailsResult : ActionResult
	{
		internal UpdateUserDetailsResult(bool success, Account account) : base(success, account)
		{
		}
		internal UpdateUserDetailsResult(v2.SuccessReturn successReturn) : base(successReturn)
		{
		}
	}
}
