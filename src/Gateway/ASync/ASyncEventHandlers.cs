/*
 * Internal handler signatures for completion, error and status events, each taking a sender and
 * its matching arguments.
 */
namespace LorleDor.Gateway.ASync
{
	internal delegate void ASyncCompletedEventHandler(object sender, ASyncCompletedEventArgs e);

	internal delegate void ASyncErrorEventHandler(object sender, ASyncErrorEventArgs e);

	internal delegate void ASyncStatusEventHandler(object sender, ASyncStatusEventArgs e);
}
