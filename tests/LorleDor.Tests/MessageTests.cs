/*
 * Exercises the message types through their public members: SMS part counting and splitting, the
 * one-line post strings for SMS and voice messages, ID numbering by MessageQueue, XML export,
 * reply serialization, and the first delay of weekday schedules. Each test except the reply round
 * trip begins with StandIn.Reset, which replaces the shared MessageController.Settings. Flags such
 * as SplitLongMessages and the LastMessageID counter therefore start from their defaults every
 * time. The expected post strings show the field order as message ID, number, delay, then further
 * fields and the text.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LorleDor.Common;
using LorleDor.Email;
using LorleDor.Schedule;
using LorleDor.SMS;
using LorleDor.Voice;
using Xunit;

namespace LorleDor.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// Sixty-two characters including the trailing space, so five copies make a 310-character
        /// text.
        /// </summary>
        const string LongText = "The quick brown fox jumps over the lazy dog, again and again. ";

        [Fact]
        public void CreditCheckTextCountsTheParts()
        {
            ServerSettings settings = StandIn.Reset();
            // A 160-character text counts as a single part.
            Assert.Equal(1, SMSMessage.CreditCheckText(new string('a', 160)));
            // an estimate while long messages are not split
            Assert.Equal(3, SMSMessage.CreditCheckText(new string('a', 400)));

            settings.SplitLongMessages = true;
            string text = LongText + LongText + LongText + LongText + LongText;
            // With SplitLongMessages on, the 310-character text counts as three parts, the same
            // count the next test's split produces.
            Assert.Equal(3, SMSMessage.CreditCheckText(text));
        }

        [Fact]
        public void LongMessagesAreSplitIntoNumberedPartsAtWordBreaks()
        {
            StandIn.Reset().SplitLongMessages = true;
            string text = LongText + LongText + LongText + LongText + LongText;
            // The arguments after the text are the delay 5 and the message ID 7; the number's
            // spaces, parentheses and hyphen are dropped in the post string, giving +61412345678.
            SMSMessage message = new SMSMessage("+61 (4) 1234-5678", text, 5, 7, ValidPeriod.OneDay, true);

            // Each part is one post line, so splitting on newline gives one entry per part.
            string[] lines = message.PostString().Split('\n');

            Assert.Equal(SMSMessage.CreditCheckText(text), lines.Length);
            Assert.StartsWith("7 +61412345678 5 167 1 The quick", lines[0]);
            // The first part breaks after a whole word and ends with an ellipsis and its part
            // number, while later parts start with theirs.
            Assert.EndsWith("brown fox jumps...(1/3)", lines[0]);
            // Each later part keeps ID 7 but carries a delay 20 higher than the one before: 5, 25,
            // then 45.
            Assert.StartsWith("7 +61412345678 25 167 1 (2/3)", lines[1]);
            Assert.StartsWith("7 +61412345678 45 167 1 (3/3)", lines[2]);
        }

        [Fact]
        public void PostStringsEscapeLineBreaks()
        {
            StandIn.Reset();
            // The CR LF pair in the text is posted as a backslash followed by n, so the message
            // stays on one line.
            Assert.Equal("3 +61412345678 0 168 0 one\\ntwo", new SMSMessage("+61412345678", "one\r\ntwo", 0, 3).PostString());
            // Voice messages post their number with a V prefix and the spaces removed.
            Assert.Equal("4 V+61299998888 10 0 0 hello", new VoiceMessage("+61 2 9999 8888", "hello", 10, 4).PostString());
        }

        [Fact]
        public void QueueNumbersMessagesFromTheSettings()
        {
            ServerSettings settings = StandIn.Reset();
            MessageQueue queue = new MessageQueue();
            SMSMessage first = new SMSMessage("+61412345678", "first");
            SMSMessage given = new SMSMessage("+61412345678", "given", 0, 50);
            SMSMessage next = new SMSMessage("+61412345678", "next");

            // Messages built without an ID are numbered from the settings, so first takes 1. The
            // given message keeps its 50, and the counter then follows it, so next takes 51.
            queue.AddRange(new MessageOut[] { first, given, next });

            Assert.Equal(1, first.MessageID);
            Assert.Equal(50, given.MessageID);
            Assert.Equal(51, next.MessageID);
            Assert.Equal(51, settings.LastMessageID);
            // All three added messages count as ready to send.
            Assert.Equal(3, queue.ReadyToSend());

            // the numbering wraps round from the highest ID
            settings.LastMessageID = int.MaxValue;
            SMSMessage wrapped = new SMSMessage("+61412345678", "wrapped");
            queue.Add(wrapped);
            // Past int.MaxValue the next ID is Message.MessageIDMinimum rather than an overflowed
            // value.
            Assert.Equal(Message.MessageIDMinimum, wrapped.MessageID);
            // A negative ID assigned directly is rejected with InvalidMessageIdException.
            Assert.Throws<LorleDor.Exceptions.InvalidMessageIdException>(() => wrapped.MessageID = -2);
        }

        [Fact]
        public void MessagesAddedToXmlKeepTheirNumberDelayAndId()
        {
            StandIn.Reset();
            XmlDocument doc = new XmlDocument();
            XmlNode messages = doc.AppendChild(doc.CreateElement("Messages"));

            // Each AddToXML call appends one child element, in call order, to the node passed by
            // ref. The voice number keeps its spaces and lacks a leading plus, unlike the post
            // string.
            new VoiceMessage("61 2 9999 8888", "hello", 30, 4).AddToXML(ref messages);
            new EmailMessage("bob@example.org", "hi", 0, 42).AddToXML(ref messages);

            XmlElement voice = (XmlElement)messages.ChildNodes[0];
            Assert.Equal("61 2 9999 8888", voice.GetAttribute("PhoneNumber"));
            Assert.Equal("30", voice.GetAttribute("Delay"));
            XmlElement email = (XmlElement)messages.ChildNodes[1];
            Assert.Equal("bob@example.org", email.GetAttribute("EmailAddress"));
            // Numeric fields such as Delay and MessageID are written as decimal attribute text.
            Assert.Equal("42", email.GetAttribute("MessageID"));
        }

        [Fact]
        public void RepliesKeepTheirReceivedTimeThroughXml()
        {
            // Received is set two hours back, so the round trip must carry a real time rather than
            // a default.
            SMSReply reply = new SMSReply { MessageText = "yes", Received = DateTime.Now.AddHours(-2) };
            XmlSerializer serializer = new XmlSerializer(typeof(SMSReply));
            StringWriter xml = new StringWriter();

            serializer.Serialize(xml, reply);
            SMSReply loaded = (SMSReply)serializer.Deserialize(new StringReader(xml.ToString()));

            // The loaded time may differ from the original by up to two seconds either way.
            Assert.InRange(loaded.Received, reply.Received.AddSeconds(-2), reply.Received.AddSeconds(2));
        }

        [Fact]
        public void SchedulesDelayTheFirstSendToTheChosenWeekdayAndPostTheirRule()
        {
            StandIn.Reset();
            // Start is ten days ahead and chosen is three days after it. That makes chosen the
            // first date on or after start that falls on its own weekday.
            DateTime start = DateTime.Today.AddDays(10);
            DateTime chosen = start.AddDays(3);
            // The platform weekday name is parsed into the library's own DayOfWeek enum, which
            // relies on the two enums sharing member names.
            LorleDor.Schedule.DayOfWeek day = (LorleDor.Schedule.DayOfWeek)Enum.Parse(typeof(LorleDor.Schedule.DayOfWeek), chosen.DayOfWeek.ToString());
            // This is the number of seconds from now until 9:00 on the chosen date. At noon today
            // that is 13 days less 3 hours, or 1,112,400 seconds.
            double expected = (chosen.AddHours(9) - DateTime.Now).TotalSeconds;

            MonthlyDayRecurrence monthly = new MonthlyDayRecurrence { StartDate = start, SendTime = new TimeValue(9, 0), Day = day };
            YearlyDayRecurrence yearly = new YearlyDayRecurrence { StartDate = start, SendTime = new TimeValue(9, 0), Day = day };
            // Both rules must put their first send within five seconds of that time, which allows
            // for the clock moving while the test runs.
            Assert.InRange(monthly.FirstDelay, expected - 5, expected + 5);
            Assert.InRange(yearly.FirstDelay, expected - 5, expected + 5);

            // every weekday goes as a weekly rule, the day mask then one week, and an indefinite
            // one still has a positive duration
            VoiceMessage message = new VoiceMessage("+61412345678", "hi", 0, 5) { Recurring = new WeekDayRecurrence() };
            // The rule code WW comes first, then ID 5 and the V-prefixed number. The pattern only
            // requires the two values after the number to be whole numbers.
            Assert.Matches("^WW 5 V\\+61412345678 \\d+ \\d+ 31 1 0 hi$", message.PostString());
        }
    }
}
