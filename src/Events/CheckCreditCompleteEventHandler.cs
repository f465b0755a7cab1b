namespace LorleDor.Events
{
	/// <summary>
	/// GetCreditComplete event argument class.
	/// <para>See the <seealso cref="Messaging.MessageController.GetCreditComplete">GetCreditComplete</seealso> event</para>
	/// </summary>
	public delegate void CheckCreditCompleteEventHandler(object sender, CheckCreditCompleteEventArgs e);
}
