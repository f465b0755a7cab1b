namespace LorleDor.Events
{
	/// <summary>
	/// SendMessageComplete event argument class.
	/// <para>See the <seealso cref="Messaging.MessageController.SendMessagesComplete">SendMessagesComplete</seealso> event</para>
	/// </summary>
	public delegate void SendMessagesCompleteEventHandler(object sender, SendMessagesCompleteEventArgs e);

}
