/*
 * Base for commands that run a gateway action asynchronously and report status, completion or
 * failure through three events. Each Raise method copies its event delegate under a shared lock
 * and passes it to InvokeEvent, which does nothing while MessageController.DisableEvents is set.
 * The _isExecuting flag is maintained by subclasses around their work.
 */
using System;
using System.ComponentModel;

using LorleDor.Messaging;

namespace LorleDor.Gateway.ASync {

    abstract class ASyncCommand {

        protected internal bool _isExecuting;
        IAction _action;

        /// <summary>
        /// Static, so one lock is shared by every command instance and guards reads of the event
        /// fields and of invocation lists.
        /// </summary>
        static readonly object EventLock = new object();

        public abstract ActionTypes ActionType { get; }

        public bool IsExecuting() {
            return _isExecuting;
        }

        public IAction Action {
            get { return _action; }
            set { _action = value; }
        }

        #region Events

        public event ASyncStatusEventHandler ASyncStatusChanged;
        public event ASyncCompletedEventHandler ASyncComplete;
        public event ASyncErrorEventHandler ASyncError;

        internal void RaiseStatusChanged(string message) {
            ASyncStatusEventHandler status;

            // Copying the delegate to a local means a handler removed on another thread after this
            // point cannot make the null check and the call see different values.
            lock (EventLock)
                status = ASyncStatusChanged;

            if (status != null) {
                object[] args = { this, new ASyncStatusEventArgs(message) };
                InvokeEvent(status, args);
            }
        }

        internal void RaiseComplete(Return ret, IAction action) {
            ASyncCompletedEventHandler complete;

            lock (EventLock)
                complete = ASyncComplete;

            if (complete != null) {
                object[] args = { this, new ASyncCompletedEventArgs(ret, action) };
                InvokeEvent(complete, args);
            }
        }

        internal void RaiseError(Exception ex, IAction action) {
            ASyncErrorEventHandler error;

            lock (EventLock)
                error = ASyncError;

            if (error != null) {
                object[] args = { this, new ASyncErrorEventArgs(ex, action) };
                InvokeEvent(error, args);
            }
        }

        internal static void InvokeEvent(Delegate E, object[] args) {

            if (MessageController.DisableEvents)
                return;

            Delegate[] eventHandlers;

            lock (EventLock)
                eventHandlers = E.GetInvocationList();

            foreach (Delegate handler in eventHandlers) {

                // A handler whose target is an ISynchronizeInvoke that needs marshalling is queued
                // with BeginInvoke and not awaited. Every other handler runs synchronously on the
                // calling thread through DynamicInvoke, in invocation-list order.
                ISynchronizeInvoke syncInvoke = handler.Target as ISynchronizeInvoke;
                if ((syncInvoke != null) && syncInvoke.InvokeRequired) {
                    syncInvoke.BeginInvoke(handler, args);
                }
                else {
                    handler.DynamicInvoke(args);
                }
            }
        }

        #endregion
    }
}
