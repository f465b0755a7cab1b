namespace LorleDor.Events
{
	/// <summary>
	/// GetRepliesComplete event argument class.
	/// <para>See the <seealso cref="Messaging.MessageController.CheckRepliesComplete">CheckRepliesComplete</seealso> event</para>
	/// </summary>
	public delegate void CheckRepliesCompleteEventHandler(object sender, CheckRepliesCompleteEventArgs e);

}
