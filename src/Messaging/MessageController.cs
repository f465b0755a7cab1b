using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using LorleDor.Common;
using LorleDor.Diagnostics;
using LorleDor.Events;
using LorleDor.Exceptions;
using LorleDor.Gateway;
using LorleDor.Gateway.ActionResult;
using LorleDor.Gateway.ASync;
using LorleDor.Gateway.v2;

namespace LorleDor.Messaging
{
    /// <summary>
    /// The library's entry point. The static part holds the settings every class reads and posts
    /// to the gateway servers, trying them in order until one answers. An instance sends, checks
    /// and confirms for one account, either synchronously or in the background with events.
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

        /// <summary>
        /// Each account's last reply check, shared by every controller.
        /// </summary>
        private static readonly List<AccountReplyPair> _replyChecks = new List<AccountReplyPair>();

        private Account _account;
        private MessageQueue _messages = new MessageQueue();
        private MessageQueue _sentMessages = new MessageQueue(true);

        public event SendMessagesCompleteEventHandler SendMessagesComplete;
        public event CheckCreditCompleteEventHandler GetCreditComplete;
        public event CheckRepliesCompleteEventHandler CheckRepliesComplete;
        public event ConfirmRepliesCompleteEventHandler ConfirmRepliesComplete;
        public event UpdateUserDetailsCompleteEventHandler UpdateUserDetailsComplete;
        public event ErrorThrownEventHandler ErrorThrown;
        public event MessagingStatusEventHandler MessagingStatus;

        /// <summary>
        /// While Settings.AutoCheck is on, the new controller checks replies every
        /// Settings.AutoReceiveWaitTime.
        /// </summary>
        public MessageController(Account account)
        {
            _account = account;
            if (Settings.AutoCheck)
                WaitForAutoCheck();
        }

        public Account Account
        {
            get { return _account; }
            set { _account = value; }
        }

        /// <summary>
        /// Messages to send; Add numbers each one and marks it ready to send.
        /// </summary>
        public MessageQueue Messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// Messages that were sent; delivery reports update them.
        /// </summary>
        public MessageQueue SentMessages
        {
            get { return _sentMessages; }
        }

        #region Synchronous calls

        /// <summary>
        /// Sends every message ready to send, in batches of Settings.BatchSize; an error that
        /// cancels, such as too little credit, leaves the later batches ready to send.
        /// </summary>
        public SendMessagesResult SendMessages()
        {
            SendMessagesResult result = new SendMessagesResult(true, _account);
            MessageQueue messages = new MessageQueue(true);
            MessageQueue batch;
            while ((batch = _messages.CreateMessageBatch(Settings.BatchSize)).Count > 0)
            {
                SendMessagesResult batchResult = new SendMessagesResult(BatchDone((SentMessagesReturn)Post(new SendMessagesAction(batch, Settings.TestMode))));
                messages.AddRange(batchResult.Messages);
                if (result.Success)
                    result = batchResult;
                if (batchResult.Exception != null && batchResult.Exception.Cancel)
                    break;
            }
            result.Messages = messages;
            return result;
        }

        public CheckCreditResult CheckCredit()
        {
            return new CheckCreditResult((CreditReturn)Post(new CheckCreditAction(Settings.TestMode)));
        }

        /// <summary>
        /// Fetches replies and delivery reports, and confirms them when Settings.AutoConfirm is
        /// on. A check within Settings.MinCheckReplyInterval of the account's last posts nothing.
        /// </summary>
        public CheckRepliesResult CheckReplies()
        {
            CheckRepliesAction action = new CheckRepliesAction(Settings.TestMode);
            RepliesReturn ret = (RepliesReturn)(CheckReplyDenied(action) ?? Post(action));
            CheckRepliesResult result = new CheckRepliesResult(RepliesDone(ret));
            if (ConfirmNeeded(ret))
                result.ConfirmationResult = ConfirmReplies();
            return result;
        }

        public ConfirmRepliesResult ConfirmReplies()
        {
            return new ConfirmRepliesResult((SuccessReturn)Post(new ConfirmRepliesAction(Settings.TestMode)));
        }

        /// <summary>
        /// Sends the account's contact email, phone and name.
        /// </summary>
        public UpdateUserDetailsResult UpdateUserDetails()
        {
            return new UpdateUserDetailsResult((SuccessReturn)Post(new UpdateUserDetailsAction(Settings.TestMode)));
        }

        private Return Post(Gateway.v2.Action action)
        {
            RaiseStatus(action);
            Return ret = PostToGateway(_account, action);
            RaiseStatus(ret);
            return ret;
        }

        #endregion

        #region Background calls

        /// <summary>
        /// Sends the first batch; each SendMessagesComplete is followed by the next batch.
        /// </summary>
        public void SendMessagesASync()
        {
            MessageQueue batch = _messages.CreateMessageBatch(Settings.BatchSize);
            if (batch.Count > 0)
                PostASync(new SendMessagesAction(batch, Settings.TestMode));
        }

        public void CheckCreditASync()
        {
            PostASync(new CheckCreditAction(Settings.TestMode));
        }

        public void CheckRepliesASync()
        {
            CheckRepliesAction action = new CheckRepliesAction(Settings.TestMode);
            Return denied = CheckReplyDenied(action);
            if (denied == null)
                PostASync(action);
            else
                PostComplete(null, new ASyncCompletedEventArgs(denied, action));
        }

        public void ConfirmRepliesASync()
        {
            PostASync(new ConfirmRepliesAction(Settings.TestMode));
        }

        public void UpdateUserDetailsASync()
        {
            PostASync(new UpdateUserDetailsAction(Settings.TestMode));
        }

        private void PostASync(Gateway.v2.Action action)
        {
            RaiseStatus(action);
            ASyncPost post = new ASyncPost(_account, action);
            post.ASyncComplete += PostComplete;
            post.ASyncError += PostError;
            post.Execute();
        }

        private void PostComplete(object sender, ASyncCompletedEventArgs e)
        {
            RaiseStatus(e.Return);
            switch (e.Action.ActionType)
            {
                case ActionTypes.SendMessages:
                    SentMessagesReturn sent = BatchDone((SentMessagesReturn)e.Return);
                    RaiseEvent(SendMessagesComplete, new SendMessagesCompleteEventArgs(sent));
                    if (sent.Exception == null || !sent.Exception.Cancel)
                        SendMessagesASync();
                    break;
                case ActionTypes.CheckCredit:
                    // the result writes the balance to the account, as CheckCredit's does
                    new CheckCreditResult((CreditReturn)e.Return);
                    RaiseEvent(GetCreditComplete, new CheckCreditCompleteEventArgs((CreditReturn)e.Return));
                    break;
                case ActionTypes.CheckReplies:
                    RepliesReturn replies = RepliesDone((RepliesReturn)e.Return);
                    RaiseEvent(CheckRepliesComplete, new CheckRepliesCompleteEventArgs(replies));
                    if (ConfirmNeeded(replies))
                        ConfirmRepliesASync();
                    break;
                case ActionTypes.ConfirmReplies:
                    RaiseEvent(ConfirmRepliesComplete, new ConfirmRepliesCompleteEventArgs((SuccessReturn)e.Return));
                    break;
                case ActionTypes.UpdateDetails:
                    RaiseEvent(UpdateUserDetailsComplete, new UpdateUserDetailsCompleteEventArgs((SuccessReturn)e.Return));
                    break;
            }
        }

        private void PostError(object sender, ASyncErrorEventArgs e)
        {
            Settings.Logger.WriteException(e.Ex);
            RaiseEvent(ErrorThrown, new ErrorThrownEventArgs(e.Ex));
        }

        private void WaitForAutoCheck()
        {
            new ASyncWait(Settings.AutoReceiveWaitTime, new ThreadStart(AutoCheckReplies)).Execute();
        }

        /// <summary>
        /// Checks replies and waits again, for as long as Settings.AutoCheck stays on.
        /// </summary>
        private void AutoCheckReplies()
        {
            if (!Settings.AutoCheck)
                return;
            CheckRepliesASync();
            WaitForAutoCheck();
        }

        #endregion

        #region Rules shared by both

        /// <summary>
        /// A batch that failed before any answer is marked SendFailed too; what was sent moves to
        /// SentMessages.
        /// </summary>
        private SentMessagesReturn BatchDone(SentMessagesReturn ret)
        {
            if (!ret.Success)
                ret.SentItems.SetAllSendStatus(MessageSendStatus.SendFailed);
            _sentMessages.AddRange(_messages.RemoveAllMessagesStatus(MessageSendStatus.Sent));
            return ret;
        }

        /// <summary>
        /// Returns the denied result, posting nothing, when the account checked replies within
        /// Settings.MinCheckReplyInterval; otherwise records this check and returns null.
        /// </summary>
        private Return CheckReplyDenied(Gateway.v2.Action action)
        {
            lock (_replyChecks)
            {
                DateTime now = DateTime.Now;
                int last = _replyChecks.FindIndex(delegate(AccountReplyPair pair) { return pair.AccountName == _account.User; });
                if (last >= 0 && now.Subtract(_replyChecks[last].LastCheckReply) < Settings.MinCheckReplyInterval)
                {
                    Return denied = action.ReturnException(new CheckReplyDeniedException());
                    denied.AccountUsed = _account;
                    return denied;
                }
                AccountReplyPair check = new AccountReplyPair();
                check.AccountName = _account.User;
                check.LastCheckReply = now;
                if (last >= 0)
                    _replyChecks[last] = check;
                else
                    _replyChecks.Add(check);
                return null;
            }
        }

        /// <summary>
        /// Each delivery report sets the status and UTC time of the sent message with its ID.
        /// </summary>
        private RepliesReturn RepliesDone(RepliesReturn ret)
        {
            foreach (DeliveryReport report in ret.DeliveryReports)
            {
                foreach (MessageOut message in _sentMessages.FindAll(delegate(MessageOut test) { return test.MessageID == report.MessageID; }))
                {
                    message.DeliveryStatus = report.Status;
                    message.DeliveryTime = report.Received.ToUniversalTime();
                }
            }
            return ret;
        }

        private static bool ConfirmNeeded(RepliesReturn ret)
        {
            return Settings.AutoConfirm && (ret.Replies.Count > 0 || ret.DeliveryReports.Count > 0);
        }

        private void RaiseStatus(Gateway.v2.Action action)
        {
            RaiseEvent(MessagingStatus, new MessagingStatusEventArgs(string.Format("{0} started", action.ActionType)));
        }

        private void RaiseStatus(Return ret)
        {
            if (ret.Exception != null)
                RaiseEvent(MessagingStatus, new MessagingStatusEventArgs(ret.Exception));
        }

        /// <summary>
        /// As the background commands raise theirs: nothing while DisableEvents, and handlers on
        /// a control are invoked on its thread.
        /// </summary>
        private void RaiseEvent(Delegate handler, EventArgs e)
        {
            if (handler != null)
                ASyncCommand.InvokeEvent(handler, new object[] { this, e });
        }

        #endregion
    }
}
