/*
 * Execute hands Wait to a pool thread through BeginInvoke. Cancel sets a flag that both the
 * sleeping loop and CallBack read. CallBack collects the result before deciding whether to run the
 * stored delegate with Args.
 */
using System;
using System.Threading;

namespace LorleDor.Gateway.ASync
{
    /// <summary>
    /// Runs a timed wait on a delegate thread; when it ends after the full time it runs
    /// RunOnComplete, and either way, or early after Cancel, it raises completion.
    /// </summary>
    class ASyncWait : ASyncCommand
    {
        private delegate Return ASyncWaitDelegate(TimeSpan TimeToWait);
        private ASyncWaitDelegate _invoke;
        private TimeSpan _waitTime;
        private Delegate _RunOnComplete;
        private object[] _args;
        private bool _cancelled;

        public ASyncWait(TimeSpan TimeToWait, Delegate RunOnComplete, params object[] args)
        {
            _args = args;
            // A negative time becomes five ticks, which Wait then turns into a single five-second
            // sleep.
            _waitTime = (TimeToWait.TotalSeconds < 0) ? new TimeSpan(5) : TimeToWait;
            _RunOnComplete = RunOnComplete;
            _invoke = new ASyncWaitDelegate(Wait);
        }

        public Delegate RunOnComplete
        {
            get { return _RunOnComplete; }
            set { _RunOnComplete = value; }
        }

        
        public object[] Args
        {
            get { return _args; }
            set { _args = value; }
        }
        
        

        private Return Wait(TimeSpan TimeToWait)
        {
            // Sleeps in five-second steps: above five seconds the step count is the time divided
            // by five, rounded up by the loop. For example, 12 s gives 2.4, so three sleeps or 15
            // s; up to five seconds gives one sleep.
            double totalSeconds = (TimeToWait.TotalSeconds < 0) ? 1 : TimeToWait.TotalSeconds;
            if (totalSeconds > 5) totalSeconds = totalSeconds / 5;
            else totalSeconds = 1;
            for (int i = 0; i < totalSeconds; i++)
            {
                Thread.Sleep(5000);
                // Cancel is only seen after a sleep ends, so stopping can lag by up to five
                // seconds.
                if (_cancelled) break;
            }
            return new Return();
        }

        public void Execute()
        {
            _invoke.BeginInvoke(_waitTime, new AsyncCallback(CallBack), null);
            _isExecuting = true;
        }

        public void Cancel()
        {
            _cancelled = true;
        }

        public bool Cancelled
        {
            get { return _cancelled; }
        }

        private void CallBack(IAsyncResult ar)
        {
            // EndInvoke pairs with the BeginInvoke in Execute and yields the Return built by Wait.
            Return result = _invoke.EndInvoke(ar);
            _isExecuting = false;
            // Cancelled waits skip the delegate but still raise completion below.
            if (!_cancelled && _RunOnComplete != null)
                _RunOnComplete.DynamicInvoke(_args);
            RaiseComplete(result, null);

        }

        #region ASyncCommand Members

        public override ActionTypes ActionType
        {
            get { return ActionTypes.Waiting; }
        }

        #endregion
    }
}
