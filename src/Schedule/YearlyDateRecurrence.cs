/*
 * Yearly rule on a fixed date in a given month. It reports type code YM, with the date in Param1
 * and the month from YearlyRecurrence, cast to int, in Param2.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace LorleDor.Schedule
{
	[Serializable]
	class YearlyDateRecurrence : YearlyRecurrence
	{
		int _date = 1;

		[Category("Recurrence Pattern"), Description("the date within the month")]	
		public int Date
		{
			get { return _date; }
			set { _date = value; }
		}


		internal override string Type
		{
			get { return "YM"; }
		}

		internal override int Param1
		{
			get { return _date; }
		}

		internal override int Param2
		{
			get { return (int)Month; }
		}


		public override string ToString()
		{
		
			// The month appears in the text by its enum name.
			return String.Format("Message will be sent every {0} of {1} at {2:hh:mm tt}", 
				SequenceText(Date),  Month.ToString(), SendTime);
		}

		internal override void AddToXML(ref XmlElement MessageNode)
		{
			XmlDocument doc = MessageNode.OwnerDocument;

			XmlElement node = doc.CreateElement(GetType().Name);

			node.Attributes.Append(doc.CreateAttribute("Date")).Value = Date.ToString();
			// In XML the month is written by name, not as the integer that Param2 uses.
			node.Attributes.Append(doc.CreateAttribute("Month")).Value = Month.ToString();
			node.Attributes.Append(doc.CreateAttribute("Duration")).Value = Duration.ToString();
			node.Attributes.Append(doc.CreateAttribute("UTCTime")).Value = UTCSendTime();

			MessageNode.AppendChild(node);
		}
	}
}
