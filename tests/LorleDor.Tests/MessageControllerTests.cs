/*
 * Drives MessageController end to end against the in-process gateway server. It covers SMS and
 * voice sends in batches, credit checks, fetching and confirming replies and delivery reports, and
 * contact updates. It also covers background sends and automatic checks with their events, gateway
 * refusals and test mode. Every test resets the shared settings through StandIn and makes an
 * account there. It then reads that account's GatewayAccount on StandIn.Server to see what
 * actually arrived.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Threading;
using Gateway;
using LorleDor.Common;
using LorleDor.Events;
using LorleDor.Exceptions;
using LorleDor.Gateway.ActionResult;
using LorleDor.Messaging;
using LorleDor.SMS;
using LorleDor.Voice;
using Xunit;

namespace LorleDor.Tests
{
    public class MessageControllerTests
    {
        /// <summary>
        /// Numbers are "+6141234500" followed by i, so i = 1 gives +61412345001; past 9 the number
        /// gains a digit.
        /// </summary>
        static MessageController Queue(Account account, int count)
        {
            MessageController controller = new MessageController(account);
            for (int i = 1; i <= count; i++)
                controller.Messages.Add(new SMSMessage("+6141234500" + i, "message " + i));
            return controller;
        }

        /// <summary>A handset's reply, posted to the stand-in as curl would.</summary>
        static void Reply(Account account, string from, string text)
        {
            using (WebClient client = new WebClient())
                client.UploadValues("http://127.0.0.1:" + StandIn.Server.Port + "/reply", new NameValueCollection { { "user", account.User }, { "from", from }, { "text", text } });
        }

        [Fact]
        public void SendMessagesSendsSmsAndVoiceAndTakesTheCredit()
        {
            StandIn.Reset();
            Account account = StandIn.NewAccount(10);
            MessageController controller = Queue(account, 2);
            controller.Messages.Add(new VoiceMessage("+61 2 9999 8888", "a voice message"));

            SendMessagesResult result = controller.SendMessages();

            Assert.True(result.Success);
            Assert.Null(result.Exception);
            // Message IDs are expected to run 1, 2, 3 in queue order, the voice message included.
            Assert.Equal(new[] { 1, 2, 3 }, result.Messages.Select(m => m.MessageID));
            Assert.All(result.Messages, m => Assert.Equal(MessageSendStatus.Sent, m.SendStatus));
            Assert.All(result.Messages, m => Assert.Equal(MessageDeliveryStatus.Pending, m.DeliveryStatus));
            Assert.Empty(controller.Messages);
            Assert.Equal(3, controller.SentMessages.Count);
            // Ten credits less one for each of the three messages leaves 7, and the account and
            // the gateway must agree.
            Assert.Equal(7, account.Balance);
            GatewayAccount gateway = StandIn.Server[account.User];
            Assert.Equal(7, gateway.Credits);
            // The voice message arrives as V followed by the number with its spaces removed. The
            // gateway's reply lookup trims a leading V and + before comparing.
            Assert.Equal("V+61299998888", gateway.Messages[2].Number);
        }

        [Fact]
        public void CheckCreditWritesTheBalance()
        {
            StandIn.Reset();
            Account account = StandIn.NewAccount(42);

            CheckCreditResult result = new MessageController(account).CheckCredit();

            Assert.True(result.Success);
            Assert.Equal(42, result.Balance);
            Assert.Equal(42, account.Balance);
        }

        [Fact]
        public void CheckRepliesFetchesRepliesAndReportsConfirmsThemAndDeniesAnEarlyCheck()
        {
            ServerSettings settings = StandIn.Reset();
            // With delivery reports on, the send is expected to ask for one, so the gateway queues
            // an "ID D" entry alongside the reply.
            settings.DeliveryReport = true;
            Account account = StandIn.NewAccount();
            MessageController controller = Queue(account, 1);
            controller.SendMessages();
            Reply(account, "+61412345001", "yes please");

            // One check returns both the reply and the report. The reply carries ID 1 because
            // message 1 was the last one sent to +61412345001.
            CheckRepliesResult result = controller.CheckReplies();

            Assert.True(result.Success);
            SMSReply reply = Assert.IsType<SMSReply>(Assert.Single(result.Messages));
            Assert.Equal(1, reply.MessageID);
            Assert.Equal("+61412345001", reply.PhoneNumber);
            Assert.Equal("yes please", reply.MessageText);
            DeliveryReport report = Assert.IsType<DeliveryReport>(Assert.Single(result.DeliveryReports));
            // The report must also update the matching sent message, setting a delivery time close
            // to now in UTC.
            Assert.Equal(MessageDeliveryStatus.Delivered, report.Status);
            MessageOut sent = controller.SentMessages[0];
            Assert.Equal(MessageDeliveryStatus.Delivered, sent.DeliveryStatus);
            Assert.Equal(DateTime.UtcNow, sent.DeliveryTime, TimeSpan.FromSeconds(5));
            // AutoConfirm is not turned off here, so the check is expected to confirm at once and
            // set ConfirmationResult.
            Assert.True(result.ConfirmationResult.Success);

            int requests = StandIn.Server.Requests;
            // A second check inside MinCheckReplyInterval is denied without a request, so the
            // server's counter must not move.
            CheckRepliesResult denied = controller.CheckReplies();
            Assert.True(denied.CheckReplyFrequencyExceeded);
            Assert.False(denied.Success);
            Assert.IsType<CheckReplyDeniedException>(denied.Exception);
            Assert.Equal(requests, StandIn.Server.Requests);

            // With the interval cleared the check goes through. The earlier confirm left nothing
            // waiting, and with nothing fetched there is no confirmation result.
            settings.MinCheckReplyInterval = TimeSpan.Zero;
            CheckRepliesResult confirmed = controller.CheckReplies();
            Assert.Empty(confirmed.Messages);
            Assert.Empty(confirmed.DeliveryReports);
            Assert.Null(confirmed.ConfirmationResult);
        }

        [Fact]
        public void ConfirmRepliesStopsTheGatewayReturningThem()
        {
            ServerSettings settings = StandIn.Reset();
            settings.AutoConfirm = false;
            settings.MinCheckReplyInterval = TimeSpan.Zero;
            Account account = StandIn.NewAccount();
            MessageController controller = Queue(account, 1);
            controller.SendMessages();
            Reply(account, "+61412345001", "hello");

            // Without a confirm, the gateway hands back the same reply on every check.
            Assert.Single(controller.CheckReplies().Messages);
            Assert.Single(controller.CheckReplies().Messages);
            // CONFIRM_RECEIVED on the gateway removes exactly what the last check returned, so the
            // next check comes back empty.
            Assert.True(controller.ConfirmReplies().Success);
            Assert.Empty(controller.CheckReplies().Messages);
        }

        [Fact]
        public void UpdateUserDetailsSendsTheContactDetails()
        {
            StandIn.Reset();
            Account account = StandIn.NewAccount();
            account.ContactEmail = "ann@example.org";
            account.ContactPhone = "+61412345678";
            account.ContactFirstName = "Ann";

            // The gateway stores the EMAIL, CONTACT and NAME header fields it receives, so the
            // asserts below show that each detail was sent.
            Assert.True(new MessageController(account).UpdateUserDetails().Success);

            GatewayAccount gateway = StandIn.Server[account.User];
            Assert.Equal("ann@example.org", gateway.Email);
            Assert.Equal("+61412345678", gateway.Contact);
            Assert.Equal("Ann", gateway.Name);
        }

        [Fact]
        public void BackgroundSendRaisesSendMessagesCompleteForEachBatch()
        {
            // BatchSize 2 over three messages gives two posts, 2 then 1, hence a countdown of two
            // completion events.
            StandIn.Reset().BatchSize = 2;
            Account account = StandIn.NewAccount();
            MessageController controller = Queue(account, 3);
            List<string> statuses = new List<string>();
            List<SendMessagesCompleteEventArgs> batches = new List<SendMessagesCompleteEventArgs>();
            CountdownEvent done = new CountdownEvent(2);
            controller.MessagingStatus += (sender, e) => { lock (statuses) statuses.Add(e.Message); };
            controller.SendMessagesComplete += (sender, e) => { batches.Add(e); done.Signal(); };

            controller.SendMessagesASync();

            // A bounded wait, so a missing event fails the test instead of hanging it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(new[] { 2, 1 }, batches.Select(b => b.Messages.Count));
            Assert.All(batches, b => Assert.True(b.Success));
            // 100 less three sent gives 97, so NewAccount without a count is expected to start the
            // account at 100 credits.
            Assert.Equal(97, account.Balance);
            Assert.Equal(3, controller.SentMessages.Count);
            Assert.Contains("SendMessages started", statuses);
        }

        [Fact]
        public void AutomaticCheckRaisesCheckRepliesComplete()
        {
            ServerSettings settings = StandIn.Reset();
            // A one-second interval and wait, so the automatic check should fire well inside the
            // 20-second wait.
            settings.MinCheckReplyInterval = TimeSpan.FromSeconds(1);
            settings.AutoReceiveWaitTime = TimeSpan.FromSeconds(1);
            settings.AutoCheck = true;
            Account account = StandIn.NewAccount();
            ManualResetEvent checkedReplies = new ManualResetEvent(false);

            MessageController controller = new MessageController(account);
            controller.CheckRepliesComplete += (sender, e) => { if (e.Success) checkedReplies.Set(); };

            try
            {
                Assert.True(checkedReplies.WaitOne(TimeSpan.FromSeconds(20)));
            }
            finally
            {
                // AutoCheck lives on the shared settings, so it is switched off even on failure to
                // keep automatic checks out of later tests.
                settings.AutoCheck = false;
            }
        }

        [Fact]
        public void GatewayRefusalsFailTheBatchAndCancelTheRest()
        {
            // BatchSize 1 makes every message its own post, so a refusal can be tied to a single
            // message.
            StandIn.Reset().BatchSize = 1;
            Account wrong = StandIn.NewAccount();
            wrong.Password = "wrong12";
            MessageController refused = Queue(wrong, 1);

            SendMessagesResult result = refused.SendMessages();
            Assert.False(result.Success);
            // The gateway's 510 answer is expected to surface as InvalidUserPassException and mark
            // the message SendFailed.
            Assert.IsType<InvalidUserPassException>(result.Exception);
            Assert.Equal(MessageSendStatus.SendFailed, refused.Messages[0].SendStatus);

            // With 0 credits the gateway answers the first one-message batch with 540. That
            // failure must cancel the rest, so message 2 stays ReadyToSend and nothing reaches the
            // gateway.
            Account poor = StandIn.NewAccount(0);
            MessageController unpaid = Queue(poor, 2);
            result = unpaid.SendMessages();
            Assert.IsType<InsufficientCreditException>(result.Exception);
            Assert.Equal(MessageSendStatus.SendFailed, unpaid.Messages[0].SendStatus);
            Assert.Equal(MessageSendStatus.ReadyToSend, unpaid.Messages[1].SendStatus);
            Assert.Empty(StandIn.Server[poor.User].Messages);
        }

        [Fact]
        public void BatchSizeSplitsTheQueueIntoSeveralPosts()
        {
            StandIn.Reset().BatchSize = 2;
            Account account = StandIn.NewAccount();

            SendMessagesResult result = Queue(account, 5).SendMessages();

            Assert.True(result.Success);
            Assert.Equal(5, result.Messages.Count);
            // BatchSize 2 over five messages makes three posts, and the gateway numbers each
            // account's batches 1, 2, 3 as they arrive.
            Assert.Equal(new[] { 1, 1, 2, 2, 3 }, StandIn.Server[account.User].Messages.Select(m => m.Batch));
            Assert.Equal(95, account.Balance);
        }

        [Fact]
        public void TestModePostsNothingAndLogsThePost()
        {
            StandIn.Reset().TestMode = true;
            Account account = StandIn.NewAccount();
            int requests = StandIn.Server.Requests;

            SendMessagesResult result = Queue(account, 1).SendMessages();

            Assert.True(result.Success);
            Assert.Equal(MessageSendStatus.Sent, result.Messages[0].SendStatus);
            // The logged text is the message line the post would carry. The gateway reads such a
            // line as ID NUMBER DELAY VALIDITY DR TEXT.
            Assert.True(StandIn.Logged("1 +61412345001 0 168 0 message 1"));
            // Test mode must send nothing, so the server's request count stays where it was.
            Assert.Equal(requests, StandIn.Server.Requests);
        }
    }
}
