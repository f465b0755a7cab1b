// Drives the library as a calling program would, against the gateway stand-in (stubs/Gateway):
//
//   mono Example.exe PORT USER PASSWORD "message text" [NUMBER ...]
//
// It checks the credit, sends the text to each NUMBER and as a voice message to the first, then
// checks replies and delivery reports. With no NUMBER it only checks credit and replies.
using System;
using LorleDor;
using LorleDor.Common;
using LorleDor.Gateway.ActionResult;
using LorleDor.Messaging;
using LorleDor.SMS;
using LorleDor.Voice;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 4)
        {
            Console.Error.WriteLine("usage: mono Example.exe PORT USER PASSWORD \"message text\" [NUMBER ...]");
            return 2;
        }
        MessageController.Settings.Proxy.UseProxy = true;
        MessageController.Settings.Proxy.HostName = "127.0.0.1";
        MessageController.Settings.Proxy.Port = int.Parse(args[0]);
        MessageController.Settings.DeliveryReport = true;

        MessageController controller = new MessageController(new Account(args[1], args[2]));

        CheckCreditResult credit = controller.CheckCredit();
        Report(credit);
        Console.WriteLine("Credit: {0}", credit.Balance);

        if (args.Length > 4)
        {
            for (int i = 4; i < args.Length; i++)
                controller.Messages.Add(new SMSMessage(args[i], args[3]));
            controller.Messages.Add(new VoiceMessage(args[4], args[3]));

            SendMessagesResult sent = controller.SendMessages();
            Report(sent);
            foreach (MessageOut message in sent.Messages)
                Console.WriteLine("Message {0} to {1}: {2}", message.MessageID, message.PhoneNumber, message.SendStatus);
            Console.WriteLine("Balance: {0}", controller.Account.Balance);
        }

        CheckRepliesResult replies = controller.CheckReplies();
        Report(replies);
        foreach (MessageIn reply in replies.Messages)
            Console.WriteLine("Reply to {0} from {1}: {2}", reply.MessageID, reply.PhoneNumber, reply.MessageText);
        foreach (DeliveryReport report in replies.DeliveryReports)
            Console.WriteLine("Delivery report for {0}: {1}", report.MessageID, report.Status);
        return 0;
    }

    static void Report(ActionResult result)
    {
        if (result.Exception != null)
            Console.WriteLine("{0}: {1}", result.Exception.GetType().Name, result.Exception.Message);
    }
}
