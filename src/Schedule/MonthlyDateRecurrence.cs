/*
 * Monthly rule that fires on a fixed day number. It reports type code MD, with the date as Param1
 * and the month interval from MonthlyRecurrence as Param2. Date starts at 1.
 */
using System;
using System.Xml;

namespace LorleDor.Schedule
{
    [Serializable]
    class MonthlyDateRecurrence : MonthlyRecurrence
    {
        int _date = 1;

        public int Date
        {
            get { return _date; }
            set { _date = value; }
        }

        internal override string Type
        {
            get { return "MD"; }
        }

        internal override int Param1
        {
            get { return _date; }
        }

        internal override int Param2
        {
            get { return Months; }
        }

        public override string ToString()
        {

            return String.Format("Message will be sent on the {0} day of every {1} month at {2:hh:mm tt}",
                SequenceText(_date), Months == 0 ? "" : SequenceText(Months), SendTime);
        }

        internal override void AddToXML(ref XmlElement MessageNode)
        {
            XmlDocument doc = MessageNode.OwnerDocument;

            // The element is named after the runtime class, so it reads MonthlyDateRecurrence.
            XmlElement node = doc.CreateElement(GetType().Name);

            node.Attributes.Append(doc.CreateAttribute("Date")).Value = Date.ToString();
            node.Attributes.Append(doc.CreateAttribute("Months")).Value = Months.ToString();
            node.Attributes.Append(doc.CreateAttribute("Duration")).Value = Duration.ToString();
            node.Attributes.Append(doc.CreateAttribute("UTCTime")).Value = UTCSendTime();

            MessageNode.AppendChild(node);
        }
    }
}
