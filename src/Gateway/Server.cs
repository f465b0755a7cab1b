using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using LorleDor.Diagnostics;
using LorleDor.Messaging;

namespace LorleDor.Gateway
{
    /// <summary>
    /// One gateway server: its host and connection options, on top of the back-off that
    /// ServerInfo keeps. Requests go through MessageController.Settings.Proxy when it is in use.
    /// </summary>
    internal class Server : ServerInfo
    {
        private string _host;
        private int _timeOut;
        private bool _secureServer;
        private bool _testMode;

        public Server(string host, int timeOut, bool secureServer, bool testMode)
            : this(host, timeOut, secureServer, testMode, false) { }

        public Server(string host, int timeOut, bool secureServer, bool testMode, bool backup)
        {
            _host = host;
            _timeOut = timeOut;
            _secureServer = secureServer;
            _testMode = testMode;
            Backup = backup;
        }

        public string Host
        {
            get { return _host; }
        }

        /// <summary>
        /// Seconds to wait for an answer.
        /// </summary>
        public int TimeOut
        {
            get { return _timeOut; }
            set { _timeOut = value; }
        }

        /// <summary>
        /// Use https:// rather than http://.
        /// </summary>
        public bool SecureServer
        {
            get { return _secureServer; }
            set { _secureServer = value; }
        }

        /// <summary>
        /// Post nothing: the post string goes to the settings' logger and the answer is empty.
        /// </summary>
        public bool TestMode
        {
            get { return _testMode; }
            set { _testMode = value; }
        }

        public string URL
        {
            get { return string.Format("{0}://{1}/", _secureServer ? "https" : "http", _host); }
        }

        /// <summary>
        /// POSTs the request text to the server's root; a failure to connect or to answer throws
        /// WebException.
        /// </summary>
        public string Post(string request)
        {
            if (_testMode)
            {
                MessageController.Settings.Logger.WriteLine(LogEntryType.Info, "Test mode, not posted to {0}:{1}{2}", URL, Environment.NewLine, request);
                return string.Empty;
            }
            HttpWebRequest webRequest = CreateRequest(URL);
            webRequest.Method = "POST";
            webRequest.ContentType = "text/plain; charset=utf-8";
            byte[] body = Encoding.UTF8.GetBytes(request);
            webRequest.ContentLength = body.Length;
            Stopwatch timer = Stopwatch.StartNew();
            using (Stream stream = webRequest.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return ReadResponse(webRequest, timer);
        }

        /// <summary>
        /// GETs a URL relative to the server's root.
        /// </summary>
        public string Get(string relativeURL)
        {
            HttpWebRequest webRequest = CreateRequest(new Uri(new Uri(URL), relativeURL).ToString());
            webRequest.Method = "GET";
            return ReadResponse(webRequest, Stopwatch.StartNew());
        }

        private HttpWebRequest CreateRequest(string url)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Timeout = _timeOut * 1000;
            webRequest.ReadWriteTimeout = _timeOut * 1000;
            ProxyDetails proxy = MessageController.Settings.Proxy;
            if (proxy.UseProxy)
            {
                webRequest.Proxy = proxy.GetProxy();
            }
            return webRequest;
        }

        private string ReadResponse(HttpWebRequest webRequest, Stopwatch timer)
        {
            using (WebResponse response = webRequest.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string answer = reader.ReadToEnd();
                LastResponseTime = timer.Elapsed;
                LastSuccess = DateTime.Now;
                return answer;
            }
        }
    }

    /// <summary>
    /// The gateway servers in the order they are tried: the primary first, then the backups.
    /// </summary>
    internal class Servers : List<Server>
    {
    }
}
