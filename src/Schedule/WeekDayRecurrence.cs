/*
 * Rule for every weekday. It reports type code WW with a fixed Monday-to-Friday day mask that has
 * no setter.
 */
using System;
using System.Xml;

namespace LorleDor.Schedule
{
	[Serializable]
	class WeekDayRecurrence : Recurrence
	{
		public WeekDayRecurrence(){}

		DaysOfWeekMask _days = (DaysOfWeekMask.Monday|DaysOfWeekMask.Tuesday|DaysOfWeekMask.Wednesday|DaysOfWeekMask.Thursday|DaysOfWeekMask.Friday);

		internal override string Type
		{
			get { return "WW"; }
		}

		internal override int Param1
		{
			// As for a weekly rule, Param1 carries the day mask as an integer and Param2 the
			// weeks, always 1.
			get { return (int)_days; }
		}

		internal override int Param2
		{
			get { return 1; }
		}

		public override string ToString()
		{
			// The text does not vary, since the day mask cannot be changed.
			return String.Format("Message will be sent every weekday at {0:hh:mm tt}", (DateTime)SendTime);
		}

		internal override void AddToXML(ref XmlElement MessageNode)
		{
			XmlDocument doc = MessageNode.OwnerDocument;

			XmlElement node = doc.CreateElement(GetType().Name);

			// Only Duration and UTCTime are written. No day mask goes to XML, and the element is
			// named after the runtime class.
			node.Attributes.Append(doc.CreateAttribute("Duration")).Value = Duration.ToString();
			node.Attributes.Append(doc.CreateAttribute("UTCTime")).Value = UTCSendTime();

			MessageNode.AppendChild(node);
		}

	}
}
