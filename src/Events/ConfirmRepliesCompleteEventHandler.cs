namespace LorleDor.Events
{
	/// <summary>
	/// ConfirmRepliesComplete event argument class.
	/// <para>See the <seealso cref="Messaging.MessageController.ConfirmRepliesComplete">ConfirmRepliesComplete</seealso> event</para>
	/// </summary>
	public delegate void ConfirmRepliesCompleteEventHandler(object sender, ConfirmRepliesCompleteEventArgs e);

}
