/*
 * Pairs a Return with an IAction for completion handlers. The constructor sets both, and both stay
 * writable through their properties.
 */
namespace LorleDor.Gateway.ASync
{
	using System;

	internal class ASyncCompletedEventArgs : System.EventArgs
	{
		private Return _return;
		private IAction _action;

		internal ASyncCompletedEventArgs(Return ret, IAction action)
		{
			this._return = ret;
			this._action = action;
		}
		public Return Return
		{
			get
			{
				return _return;
			}
			set
			{
				_return = value;
			}
		}
		public IAction Action
		{
			get
			{
				return _action;
			}
			set
			{
				_action = value;
			}
		}
	}
}
