/*
 * Monthly rule that fires on an nth weekday, such as the first Monday. It reports type code MW,
 * with the sequence as an integer in Param1 and the month interval in Param2. FirstDelay also
 * moves StartDate forward to the chosen weekday before the base calculation runs.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace LorleDor.Schedule
{
    [Serializable]
    class MonthlyDayRecurrence : MonthlyRecurrence
    {
        DaySequence _sequence = DaySequence.First;
        DayOfWeek _day = DayOfWeek.Monday;

        [Description("the day sequence within the month"), Category("Recurrence Pattern")]
        public DaySequence Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        [Description("message will be sent on this day of the week"), Category("Recurrence Pattern")]
        public DayOfWeek Day
        {
            get { return _day; }
            set { _day = value; }
        }

        internal override string Type
        {
            get { return "MW"; }
        }

        internal override int Param1
        {
            get { return (int)_sequence; }
        }

        internal override int Param2
        {
            get { return Months; }
        }

        /// <summary>
        /// Add the first day difference if there is a difference between the start day and the recurring day chosen
        /// </summary>
        internal override int FirstDelay
        {
            get
            {
                if (StartDate.DayOfWeek.ToString() != _day.ToString())
                {
                    // Days forward to the chosen weekday, 1 to 6 in this branch. For example, a
                    // Wednesday start (3) with Monday (1) gives (7 - 3 + 1) % 7 = 5.
                    int diff = (7 - (int)StartDate.DayOfWeek + (int)_day) % 7;
                    // Reading FirstDelay changes StartDate. After the first read the weekdays
                    // match, so later reads do not shift it again. Only the weekday is aligned
                    // here, not the sequence within the month.
                    StartDate = StartDate.AddDays(diff);
                }
                return base.FirstDelay;
            }
        }

        public override string ToString()
        {
            return String.Format("Message will be sent on the {0} {1} of every {2} month at {3:hh:mm tt}",
                _sequence.ToString(), _day.ToString(), Months == 0 ? "" : SequenceText(Months), SendTime);
        }

        internal override void AddToXML(ref XmlElement MessageNode)
        {
            XmlDocument doc = MessageNode.OwnerDocument;

            XmlElement node = doc.CreateElement(GetType().Name);

            // Sequence and Day go to XML as enum names, while Param1 carries the sequence as a
            // number.
            node.Attributes.Append(doc.CreateAttribute("Sequence")).Value = Sequence.ToString();
            node.Attributes.Append(doc.CreateAttribute("Day")).Value = Day.ToString();
            node.Attributes.Append(doc.CreateAttribute("Months")).Value = Months.ToString();
            node.Attributes.Append(doc.CreateAttribute("Duration")).Value = Duration.ToString();
            node.Attributes.Append(doc.CreateAttribute("UTCTime")).Value = UTCSendTime();

            MessageNode.AppendChild(node);
        }
    }
}
