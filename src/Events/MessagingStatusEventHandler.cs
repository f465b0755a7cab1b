/*
 * Handler signature for status events, taking a sender and MessagingStatusEventArgs.
 */
namespace LorleDor.Events
{
	public delegate void MessagingStatusEventHandler(object sender, MessagingStatusEventArgs e);

}
