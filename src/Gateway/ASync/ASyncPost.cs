using System;

using LorleDor.Diagnostics;
using LorleDor.Gateway.v2;
using LorleDor.Messaging;
using Action = LorleDor.Gateway.v2.Action;


namespace LorleDor.Gateway.ASync {

	/// <summary>
	/// Runs MessageController.PostToGateway on a pool thread and reports the result through the
	/// base events.
	/// </summary>
	internal class ASyncPost : ASyncCommand {

		// A ASyncpostDelegate type keeps ASyncpost from generating 
		// a delegate on every communication:
		delegate Return ASyncPostDelegate(Account account, Action action);

		ASyncPostDelegate _invoke;
		Account _account;
		Action _action;

		public ASyncPost(Account account, Action action) {
			_account = account;
			_action = action;
            _invoke = new ASyncPostDelegate(MessageController.PostToGateway);
		}

		public void Execute() {
            MessageController.Settings.Logger.WriteLine(LogEntryType.Info, "Execute() called. Executing action {0}", _action.ActionType.ToString());
			// The flag is set before BeginInvoke, so a very fast callback cannot clear it first.
			_isExecuting = true;
			_invoke.BeginInvoke(_account, _action, CallBack, null);
		}

		private void CallBack(IAsyncResult ar) {
			try {
				// EndInvoke rethrows any exception from the post, which is then reported through
				// RaiseError.
				Return ret = _invoke.EndInvoke(ar);
				_isExecuting = false;
				
				MessageController.Settings.Logger.WriteLine(LogEntryType.Info, "CallBack() called for action {0}. Raising complete...", _action.ActionType.ToString());
				RaiseComplete(ret, _action);
			}
			catch (Exception e) {
				_isExecuting = false;
				RaiseError(e, _action);
			}
		}

		public override ActionTypes ActionType {
			get { return _action.ActionType; }
		}
	}
}
