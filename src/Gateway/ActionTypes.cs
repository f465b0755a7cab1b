namespace LorleDor.Gateway
{
    /// <summary>
	/// Enumeration of Action Types
	/// </summary>
	public enum ActionTypes
	{
		/// <summary>
		/// An unspecified ActionType. This enumeration should not be used.
		/// </summary>
		NotSpecified,

		/// <summary>
		/// Action that specifies a password change.
		/// </summary>
		ChangePassword,

		/// <summary>
		/// Action that checks connection to messaging service.
		/// </summary>
		CheckConnection,

		/// <summary>
		/// Action that gets the current message credit for an account.
		/// </summary>
		CheckCredit,

		/// <summary>
		/// Action that checks for message replies to previously sent messages.
		/// </summary>
		CheckReplies,

		/// <summary>
		/// Action that confirms messages replies read by a client.
		/// </summary>
		ConfirmReplies,

		/// <summary>
		/// Action that sends the batch of currently queued messages.
		/// </summary>
		SendMessages,
        
        /// <summary>
		/// Action that specifies a change to account details.
		/// </summary>
		UpdateDetails,

		/// <summary>
		/// Sets a timer up to delay the next attempt to send a message
		/// </summary>
		Waiting,

        /// <summary>
        /// A more general HttpGet Action type.
        /// </summary>
        HttpGet,
	}
}
