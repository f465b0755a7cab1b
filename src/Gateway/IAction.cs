/*
 * Minimal action contract: which ActionTypes value it is, and whether test mode is on.
 */
namespace LorleDor.Gateway
{
	internal interface IAction
	{
		ActionTypes ActionType { get; }

		bool TestMode { get; }
	}
}
