/*
 * Tracks one gateway server's health and decides whether it may be tried again after timeouts,
 * with a wait that grows linearly with the number of failures.
 */
using System;

namespace LorleDor.Gateway
{
    internal class ServerInfo
    {
        private bool _backup;
        private TimeSpan _lastResponseTime;
        private DateTime _lastSuccess;
        private DateTime _lastTry = DateTime.MinValue;
        private int _retrySeconds = 120;
        private int _failCount;

        //retry after 120, 240, 360, 480... etc seconds

        public bool Backup
        {
            get { return _backup; }
            set { _backup = value; }
        }

        public TimeSpan LastResponseTime
        {
            get { return _lastResponseTime; }
            set { _lastResponseTime = value; }
        }

        public DateTime LastSuccess
        {
            get { return _lastSuccess; }
            set { _lastSuccess = value; }
        }

        public DateTime LastTry
        {
            get { return _lastTry; }
            set { _lastTry = value; }
        }

        public int RetrySeconds
        {
            get { return _retrySeconds; }
            set { _retrySeconds = value; }
        }

        public int Failcount
        {
            get { return _failCount; }
        }

        /// <summary>
        /// Each timeout adds RetrySeconds to the next wait and restarts the clock from now.
        /// </summary>
        public void TimedOut()
        {
            _failCount++;
            _lastTry = DateTime.Now;
        }

        /// <summary>
        /// Returns true when the server has never timed out. Otherwise it returns true only once
        /// RetrySeconds times Failcount seconds have passed since the last timeout. With the
        /// default 120 seconds and three failures, the server is skipped for 360 seconds.
        /// </summary>
        public bool UseServer()
        {
            if (_lastTry == DateTime.MinValue || _failCount == 0)
            {
                return true;
            }

            TimeSpan timeSinceFail = DateTime.Now.Subtract(_lastTry);
            int timeout = _retrySeconds * _failCount;
            if (timeSinceFail.TotalSeconds > timeout)
            {
                return true;
            }
            return false;
        }
    }
}
