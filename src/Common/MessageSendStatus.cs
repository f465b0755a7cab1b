namespace LorleDor.Common
{
	/// <summary>
	/// Message send statuses
	/// </summary>
	public enum MessageSendStatus
	{
		/// <summary>
		/// Error
		/// </summary>
		Unknown = -1,

		/// <summary>
		/// Message has been created but the user has not requested it to be sent
		/// </summary>
		NewMessage,
		/// <summary>
		/// User has requested message to be sent, but it has not been sent yet  
		/// </summary>
		ReadyToSend,
		/// <summary>
		/// Message has been added to a batch of messages for sending
		/// </summary>
		Batched,
		/// <summary>
		/// Message has been sent
		/// </summary>
		Sent,
		/// <summary>
		/// Message could not be sent
		/// </summary>
		SendFailed,
	}

}
