/*
 * Handler signature for error events, taking a sender and ErrorThrownEventArgs.
 */
namespace LorleDor.Events
{
	public delegate void ErrorThrownEventHandler(object sender, ErrorThrownEventArgs e);


}
