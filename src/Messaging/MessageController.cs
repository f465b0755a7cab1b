using System;
using System.Net;
using LorleDor.Diagnostics;
using LorleDor.Exceptions;
using LorleDor.Gateway;

namespace LorleDor.Messaging
{
    /// <summary>
    /// The library's entry point. The static part holds the settings every class reads and posts
    /// to the gateway servers, trying them in order until one answers.
    /// </summary>
    public class MessageController
    {
        private static ServerSettings _settings = new ServerSettings();
        private static bool _disableEvents;
        private static string _messageContentType;
        private static string _messageFlags;

        /// <summary>
        /// The settings shared by every controller; setting null restores the defaults.
        /// </summary>
        public static ServerSettings Settings
        {
            get { return _settings; }
            set { _settings = value ?? new ServerSettings(); }
        }

        /// <summary>
        /// While true no event of the library is raised.
        /// </summary>
        public static bool DisableEvents
        {
            get { return _disableEvents; }
            set { _disableEvents = value; }
        }

        /// <summary>
        /// The library's version, sent to the gateway with every request.
        /// </summary>
        public static string VersionInformation
        {
            get { return typeof(MessageController).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>
        /// Sent as CONTENT_TYPE with each batch of messages when set.
        /// </summary>
        public static string MessageContentType
        {
            get { return _messageContentType; }
            set { _messageContentType = value; }
        }

        /// <summary>
        /// Sent as FLAGS with each batch of messages when set.
        /// </summary>
        public static string MessageFlags
        {
            get { return _messageFlags; }
            set { _messageFlags = value; }
        }

        /// <summary>
        /// Posts the action for the account and returns its processed answer. A request that
        /// cannot be built, or that no server answers, comes back as the action's ReturnException.
        /// </summary>
        internal static Return PostToGateway(Account account, Gateway.v2.Action action)
        {
            Return ret;
            try
            {
                string post = action.GetPost(account);
                Settings.Logger.WriteLine(LogEntryType.Info, "Posting action {0} for user {1}", action.ActionType, account.User);
                Settings.Logger.WriteLine(LogEntryType.Extra, post);
                string answer = Send(delegate(Server server) { return server.Post(post); });
                Settings.Logger.WriteLine(LogEntryType.Extra, answer);
                ret = action.ProcessResponse(answer);
            }
            catch (MessagingException ex)
            {
                Settings.Logger.WriteException(ex);
                ret = action.ReturnException(ex);
            }
            ret.AccountUsed = account;
            return ret;
        }

        /// <summary>
        /// GETs a URL relative to the gateway's root from the first server that answers.
        /// </summary>
        internal static Return GetFromGateway(string RelativeURL)
        {
            try
            {
                return Gateway.v2.Action.ProcessResponse<Return>(Send(delegate(Server server) { return server.Get(RelativeURL); }));
            }
            catch (MessagingException ex)
            {
                Settings.Logger.WriteException(ex);
                return new Return() { Exception = ex, ReturnText = ex.Message };
            }
        }

        /// <summary>
        /// Tries each server whose back-off allows it, in list order; one that fails is timed out
        /// and the next is tried.
        /// </summary>
        private static string Send(Converter<Server, string> request)
        {
            Servers servers = Settings.Servers;
            if (servers == null || servers.Count == 0)
                throw new MessagingServerNotFoundException();

            foreach (Server server in servers.ToArray())
            {
                if (!server.UseServer())
                    continue;
                try
                {
                    return request(server);
                }
                catch (WebException ex)
                {
                    Settings.Logger.WriteLine(LogEntryType.Error, "Server {0} failed: {1}", server.URL, ex.Message);
                    server.TimedOut();
                }
            }
            throw new ServerDownException();
        }
    }
}
