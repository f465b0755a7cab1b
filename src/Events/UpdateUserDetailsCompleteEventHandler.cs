namespace LorleDor.Events
{
	/// <summary>
	/// UpdateUserDetailsComplete event argument class.
	/// <para>See the <seealso cref="Messaging.MessageController.UpdateUserDetailsComplete">UpdateUserDetailsComplete</seealso> event</para>
	/// </summary>
	public delegate void UpdateUserDetailsCompleteEventHandler(object sender, UpdateUserDetailsCompleteEventArgs e);

}
