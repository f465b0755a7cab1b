using System;
using LorleDor.Common;
using LorleDor.Gateway.v2;

namespace LorleDor.Gateway.ActionResult
{
	/// <summary>
    /// The results received on gateway after executing a GetReplies request.
    /// This is used in the method <see cref="Messaging.MessageController.CheckReplies()"/>
	/// </summary>
	public class CheckRepliesResult : ActionResult
	{
		private bool _checkReplyFrequencyExceeded;
		private MessageList _messages = new MessageList();
		private MessageList _deliveryReports = new MessageList();
		private ConfirmRepliesResult _confirmRepliesResult;

		#region Constructors
		internal CheckRepliesResult() { }

		internal CheckRepliesResult (bool success, Account account)
		{
			Success = success;
			AccountUsed = account;
		}

		/// <summary>
		/// A null return leaves the defaults in place: Success is false and both lists are empty.
		/// </summary>
		internal CheckRepliesResult(RepliesReturn repliesReturn)
		{
			if (repliesReturn != null)
			{
				// These are copied by reference from the return object, so a null list on that
				// object would replace the empty default.
				_messages = repliesReturn.Replies;
				_deliveryReports = repliesReturn.DeliveryReports;
				Success = repliesReturn.Success;
				AccountUsed = repliesReturn.AccountUsed;
				Exception = repliesReturn.Exception;
				// A frequency denial is recognized only through the exception type. It is not set
				// separately by the server.
				CheckReplyFrequencyExceeded = repliesReturn.Exception is Exceptions.CheckReplyDeniedException;
			}
		}
		#endregion
		/// <summary>
		/// A bool flag indicating if the CheckReplyFrequency (configured in the account) has been exceeded this 
		/// time when the retrieve operation was attempted.  
		/// </summary>
		/// <remarks>
		/// <para>If this is true, then the message count in the returned list of messages will be empty (no replies retrieved).
		/// The reason GetReplies wasn't attempted was that it wasn't allowed by the restrictions imposed by the account in this circumstance. </para>
		/// <para>
		/// This prevents too many check reply operations from being run in-sufficient time to retrieve any replies.
		/// If you see too many of these occurring, then set the CheckReplyFrequency configurtion of the account so that the account is not failing this check.
		/// </para>
		/// </remarks>
		public bool CheckReplyFrequencyExceeded
		{
			get { return _checkReplyFrequencyExceeded; }
			internal set { _checkReplyFrequencyExceeded = value; }
		}

		/// <summary>
		/// The list of MO reply messages downloaded as a result of executing the <see cref="Messaging.MessageController.CheckReplies()"/> method
		/// </summary>
		/// <returns>The list of MO reply messages downloaded (see <see cref="LorleDor.Common.MessageList"/>).  </returns>
		/// <remarks>
		/// This will return an empty list if there were no messages found.  I.e., you may safely do a foreach on this method, as it
		/// never returns a null (instead it returns an empty list)
		/// </remarks>
		public MessageList Messages
		{
			get { return _messages; }
			internal set { _messages = value; }
		}

		/// <summary>
		/// The list of MT delivery reports downloaded as a result of executing the <see cref="Messaging.MessageController.CheckReplies()"/> method
		/// </summary>
		/// <returns>The list of MT delivery report messages downloaded (see <see cref="LorleDor.Common.MessageList"/>).  </returns>
		/// <remarks>
		/// This will return an empty list if there were no messages found.  I.e., you may safely do a foreach on this method, as it
		/// never returns a null (instead it returns an empty list)
		/// </remarks>
		public MessageList DeliveryReports
		{
			get { return _deliveryReports; }
			internal set { _deliveryReports = value; }
		}


		/// <summary>
		/// The result of the .NET WS confirming that the downloaded messages aren't being returned twice
		/// </summary>
		/// <remarks>
		/// If you don't explicity call <see cref="Messaging.MessageController.ConfirmReplies()"/> then you 
		/// will get the same replies in subsequent calls to <see cref="Messaging.MessageController.CheckReplies()"/>
		/// If you don't intend to call <see cref="Messaging.MessageController.ConfirmReplies()"/> then you can 
		/// set the property <see cref="ServerSettings.AutoConfirm"/> to true which will then automatically 
		/// confirm your checkreplies.
		/// </remarks>
		public ConfirmRepliesResult ConfirmationResult
		{
			get { return _confirmRepliesResult; }
			internal set { _confirmRepliesResult = value; }
		}

	}
}
