namespace LorleDor
{
	using System;

	/// <summary>
	/// A helper struct for grouping an Account with its last CheckReply date
	/// </summary>
	internal struct AccountReplyPair
	{
		public string AccountName;
		public DateTime LastCheckReply;
	}

}
