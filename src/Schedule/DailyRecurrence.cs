/*
 * Every-N-days schedule rule. It reports type code DD, with Days as Param1 and 0 as Param2,
 * describes itself in text, and writes its settings as an XML child element.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace LorleDor.Schedule
{
	[Serializable()]
	class DailyRecurrence : Recurrence
	{
		int _days;

		[Category("Recurrence Pattern"), Description("message will be sent every X number of days (eg, every 3rd day)")]	
		public int Days
		{
			get { return _days; }
			set { _days = value; }
		}

		internal override string Type
		{
			get { return "DD"; }
		}

		internal override int Param1
		{
			get { return Days; }
		}

		internal override int Param2
		{
			get { return 0; }
		}

		public override string ToString()
		{
			
			// Uses a 12-hour clock, for example "every 3 days at 09:30 AM".
			return String.Format("Message will be sent every {0} days at {1:hh:mm tt}", Days, (DateTime)SendTime);
		}

		internal override void AddToXML(ref XmlElement MessageNode)
		{
			XmlDocument doc = MessageNode.OwnerDocument;

			// The element is made from the message node's own document, as XmlDocument requires,
			// and is named after the runtime class.
			XmlElement node = doc.CreateElement(GetType().Name);
			
			node.Attributes.Append(doc.CreateAttribute("Days")).Value = Days.ToString();
			node.Attributes.Append(doc.CreateAttribute("UTCTime")).Value = UTCSendTime();
			node.Attributes.Append(doc.CreateAttribute("Duration")).Value = Duration.ToString();

			MessageNode.AppendChild(node);
		}

	}
}
