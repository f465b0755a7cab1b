namespace LorleDor.Common
{
	/// <summary>
	/// Delivery report statuses
	/// </summary>
	public enum MessageDeliveryStatus
	{
		/// <summary>
		/// Status not found.
		/// </summary>
		Unknown = -1,
		/// <summary>
		/// No delivery report has been obtained or requested
		/// </summary>
		None,
		/// <summary>
		/// The message is still pending
		/// </summary>
		Pending,
		/// <summary>
		/// Message successfully delivered
		/// </summary>
		Delivered,
		/// <summary>
		/// Message delivery failed
		/// </summary>
		Failed,
		/// <summary>
		/// The message has been scheduled for future delivery.
		/// </summary>
		Scheduled,
	}
}
