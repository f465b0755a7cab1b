// Stand-in for the messaging gateway servers (sms0.gateway.example and the rest), which can't be
// had. It plays the gateway for real on 127.0.0.1: the library reaches it as its HTTP proxy, so the
// library's server list stays as written. It reads the m4u request text that the v2 actions post
// and answers in the SMSMASTER page they read; a handset's reply comes in as a POST to /reply, and
// a web logger's line as a POST to /log.
//
//   mono Gateway.exe PORT user:password:credits [more accounts]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace Gateway
{
    /// <summary>A message the stand-in took.</summary>
    public class GatewayMessage
    {
        public int Id;
        public string Number;
        public string Text;
        public int Batch;
        public DateTime Taken = DateTime.Now;
    }

    /// <summary>
    /// A reply ("ID NUMBER AGE TEXT") or a delivery report ("ID STATUS AGE") waiting for a check
    /// and a confirm: the fields before the age, and the text after it.
    /// </summary>
    class Pending
    {
        public string Head;
        public string Text = "";
        public DateTime Since;
        public string Format(DateTime now)
        {
            return Head + " " + (int)now.Subtract(Since).TotalSeconds + Text;
        }
    }

    public class GatewayAccount
    {
        public string User;
        public string Password;
        public int Credits;
        public string Email = "";
        public string Contact = "";
        public string Name = "";
        public readonly List<GatewayMessage> Messages = new List<GatewayMessage>();
        internal readonly List<Pending> Waiting = new List<Pending>();
        internal readonly List<Pending> LastReturned = new List<Pending>();
        internal int Batches;
    }

    public class GatewayServer
    {
        private readonly Dictionary<string, GatewayAccount> _accounts = new Dictionary<string, GatewayAccount>();
        private readonly object _lock = new object();
        private TcpListener _listener;

        public int Port { get; private set; }

        /// <summary>The lines posted to /log, in the order they came.</summary>
        public readonly List<string> LogLines = new List<string>();

        /// <summary>Gateway requests answered so far.</summary>
        public int Requests { get; private set; }

        public void AddAccount(string user, string password, int credits)
        {
            lock (_lock)
                _accounts[user] = new GatewayAccount { User = user, Password = password, Credits = credits };
        }

        public GatewayAccount this[string user]
        {
            get { lock (_lock) return _accounts[user]; }
        }

        /// <summary>Listens on 127.0.0.1; port 0 takes a free one.</summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
                }
            }
            catch (SocketException) { } // stopped
            catch (ObjectDisposedException) { }
        }

        /// <summary>One HTTP/1.1 request a connection; the target may be in proxy form.</summary>
        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] requestLine = head[0].Split(' ');
                    int length = 0;
                    foreach (string header in head)
                    {
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(header.Substring(15).Trim());
                        else if (header.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase))
                            Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n == 0) throw new IOException("request cut short");
                        read += n;
                    }
                    string target = requestLine[1];
                    string path = target.StartsWith("/") ? target : new Uri(target).AbsolutePath;
                    string text = Encoding.UTF8.GetString(body);
                    if (requestLine[0] == "POST" && path == "/reply")
                        Respond(stream, "200 OK", "text/plain", AddReply(HttpUtility.ParseQueryString(text)) + "\n");
                    else if (requestLine[0] == "POST" && path == "/log")
                    {
                        lock (_lock) LogLines.Add(text);
                        Console.WriteLine("log: " + text);
                        Respond(stream, "200 OK", "text/plain", "logged\n");
                    }
                    else if (requestLine[0] == "POST")
                        Respond(stream, "200 OK", "text/html", Page(Handle(text)));
                    else
                        Respond(stream, "404 Not Found", "text/plain", "not found\n");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("request failed: " + ex.Message);
                }
            }
        }

        private static string ReadHead(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) throw new IOException("connection closed");
                head.Append((char)b);
            }
            return head.ToString().TrimEnd();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static void Respond(Stream stream, string status, string type, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            Write(stream, string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n", status, type, bytes.Length));
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The page the library reads: title SMSMASTER, then "CODE text" and a data line a line.</summary>
        private static string Page(List<string> lines)
        {
            return "<html>\n<head><title>SMSMASTER</title></head>\n<body>\n" + string.Join("\n", lines) + "\n</body>\n</html>\n";
        }

        /// <summary>Answers one m4u request: a header of NAME=value lines, a command, its lines, then ".".</summary>
        public List<string> Handle(string request)
        {
            List<string> lines = new List<string>(request.Replace("\r", "").Split('\n'));
            NameValueCollection fields = new NameValueCollection();
            int i = lines[0] == "m4u" ? 1 : 0;
            for (; i < lines.Count && Regex.IsMatch(lines[i], "^[A-Z_]+="); i++)
            {
                int eq = lines[i].IndexOf('=');
                fields[lines[i].Substring(0, eq)] = lines[i].Substring(eq + 1);
            }
            string command = i < lines.Count ? lines[i] : "";
            List<string> data = new List<string>();
            for (i++; i < lines.Count && lines[i] != "."; i++)
                if (lines[i].Length > 0) data.Add(lines[i]);

            lock (_lock)
            {
                Requests++;
                GatewayAccount account;
                string user = fields["USER"] ?? "";
                if (!_accounts.TryGetValue(user, out account) || account.Password != fields["PASSWORD"])
                    return new List<string> { "510 Invalid username or password" };

                if (command == "MESSAGES" || command == "MESSAGES2.0")
                    return TakeMessages(account, fields, data);
                if (command.StartsWith("NEWPASSWORD "))
                {
                    account.Password = command.Substring(12).Trim();
                    Console.WriteLine("{0}: password changed", user);
                    return new List<string> { "100 OK" };
                }
                if (command == "CHECKREPLY2.0")
                {
                    DateTime now = DateTime.Now;
                    account.LastReturned.Clear();
                    account.LastReturned.AddRange(account.Waiting);
                    List<string> answer = new List<string> { "150 OK " + account.Waiting.Count };
                    foreach (Pending pending in account.Waiting)
                        answer.Add(pending.Format(now));
                    return answer;
                }
                if (command == "CONFIRM_RECEIVED")
                {
                    account.Waiting.RemoveAll(account.LastReturned.Contains);
                    account.LastReturned.Clear();
                    return new List<string> { "100 OK" };
                }
                return new List<string> { "400 Unknown command" };
            }
        }

        /// <summary>
        /// Contact lines update the details; each message line ("ID NUMBER DELAY VALIDITY DR TEXT")
        /// takes a credit, and a batch the credit can't cover takes nothing.
        /// </summary>
        private List<string> TakeMessages(GatewayAccount account, NameValueCollection fields, List<string> data)
        {
            if (fields["EMAIL"] != null) account.Email = fields["EMAIL"];
            if (fields["CONTACT"] != null) account.Contact = fields["CONTACT"];
            if (fields["NAME"] != null) account.Name = fields["NAME"];
            if (fields["EMAIL"] != null || fields["CONTACT"] != null || fields["NAME"] != null)
                Console.WriteLine("{0}: contact {1}, {2}, {3}", account.User, account.Email, account.Contact, account.Name);

            if (data.Count > account.Credits)
                return new List<string> { "540 Insufficient credit" };
            if (data.Count > 0)
                account.Batches++;
            foreach (string line in data)
            {
                string[] part = line.Split(new[] { ' ' }, 6);
                GatewayMessage message = new GatewayMessage { Id = int.Parse(part[0]), Number = part[1], Text = part.Length > 5 ? part[5] : "", Batch = account.Batches };
                account.Messages.Add(message);
                account.Credits--;
                Console.WriteLine("{0}: message {1} to {2}: {3}", account.User, message.Id, message.Number, message.Text);
                bool reportAsked = part.Length > 4 && part[4] == "1";
                if (reportAsked && !account.Waiting.Exists(p => p.Head == message.Id + " D"))
                    account.Waiting.Add(new Pending { Head = message.Id + " D", Since = message.Taken });
            }
            return new List<string> { string.Format("100 OK {0} credits remaining", account.Credits) };
        }

        /// <summary>
        /// A handset's reply (user, from, text): kept under the ID of the last message sent to that
        /// number, or refused when none was.
        /// </summary>
        public string AddReply(NameValueCollection form)
        {
            lock (_lock)
            {
                GatewayAccount account;
                if (!_accounts.TryGetValue(form["user"] ?? "", out account))
                    return "unknown user";
                string from = Regex.Replace(form["from"] ?? "", @"[^\d+]", "");
                string digits = from.TrimStart('+');
                GatewayMessage sent = account.Messages.FindLast(m => m.Number.TrimStart('V', '+') == digits);
                if (sent == null)
                    return "no message was sent to " + from;
                string text = Regex.Replace(form["text"] ?? "", @"\s+", " ").Trim();
                account.Waiting.Add(new Pending { Head = sent.Id + " " + from, Text = " " + text, Since = DateTime.Now });
                Console.WriteLine("{0}: reply to message {1} from {2}: {3}", account.User, sent.Id, from, text);
                return "kept as a reply to message " + sent.Id;
            }
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono Gateway.exe PORT user:password:credits [more accounts]");
                return 2;
            }
            GatewayServer server = new GatewayServer();
            for (int i = 1; i < args.Length; i++)
            {
                string[] account = args[i].Split(':');
                server.AddAccount(account[0], account[1], int.Parse(account[2]));
            }
            server.Start(port);
            Console.WriteLine("gateway stand-in listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
