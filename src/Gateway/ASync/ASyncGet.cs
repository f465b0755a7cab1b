/*
 * Runs a gateway GET for one relative URL on a thread-pool thread by invoking
 * MessageController.GetFromGateway through an asynchronous delegate, then reports the result or
 * the failure through the base command's complete and error events.
 */
using System;
using System.Windows.Forms;
using LorleDor.Gateway;
using LorleDor.Messaging;
using LorleDor.Resources;

namespace LorleDor.Gateway.ASync
{
    internal class ASyncGet : ASyncCommand
    {
        private delegate Return ASyncGetDelegate(string RelativeURL);
        private ASyncGetDelegate _invoke;
        private string _RelativeURL;

        public override ActionTypes ActionType { get { return ActionTypes.HttpGet; } }

        public ASyncGet(string RelativeURL)
        {
            _RelativeURL = RelativeURL;
            _invoke = new ASyncGetDelegate(MessageController.GetFromGateway);
        }
        
        public void Execute()
        {
            // Set before BeginInvoke, so a very fast callback cannot clear the flag first.
            _isExecuting = true;
            _invoke.BeginInvoke(_RelativeURL, new AsyncCallback(CallBack), null);
        }

        /// <summary>
        /// Runs on a pool thread. EndInvoke rethrows any exception from the GET, which is sent to
        /// RaiseError. The executing flag is cleared before either event fires, so handlers see the
        /// command as finished.
        /// </summary>
        private void CallBack(IAsyncResult ar)
        {
            try
            {
                Return _return = _invoke.EndInvoke(ar);
                _isExecuting = false;
                RaiseComplete(_return, null);
            }
            catch (Exception ex)
            {
                _isExecuting = false;
                RaiseError(ex, null);
            }
        }
    }
}
