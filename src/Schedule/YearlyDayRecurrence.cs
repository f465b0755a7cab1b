/*
 * Yearly rule on an nth weekday of a given month. It reports type code YW, with the sequence as an
 * integer in Param1 and the month as an integer in Param2. FirstDelay shifts StartDate to the
 * chosen weekday before the base calculation runs, as the monthly weekday rule does.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace LorleDor.Schedule
{
	[Serializable]
	class YearlyDayRecurrence : YearlyRecurrence
	{
		DaySequence _sequence = DaySequence.First;
		DayOfWeek _day = DayOfWeek.Monday;

		[Description("the day sequence within the month"), Category("Recurrence Pattern")]
		public DaySequence Sequence
		{
			get { return _sequence; }
			set { _sequence = value; }
		}

		[Description("the day of the week"), Category("Recurrence Pattern")]
		public DayOfWeek Day
		{
			get { return _day; }
			set { _day = value; }
		}

		internal override string Type
		{
			get { return "YW"; }
		}

		internal override int Param1
		{
			get { return (int)_sequence; }
		}

		internal override int Param2
		{
			get { return (int)Month; }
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
					// Example: a Saturday start (6) with Monday (1) gives (7 - 6 + 1) % 7 = 2,
					// which lands on Monday.
					int diff = (7 - (int)StartDate.DayOfWeek + (int)_day) % 7;
					// Reading the property changes StartDate, once. Neither Month nor Sequence is
					// applied here.
					StartDate = StartDate.AddDays(diff);
				}
				return base.FirstDelay;
			}
		}

		public override string ToString()
		{
			return String.Format("Message will be sent on the {0} {1} of {2} at {3:hh:mm tt}", 
				_sequence.ToString(), _day.ToString(), Month.ToString(), SendTime);
		}

		internal override void AddToXML(ref XmlElement MessageNode)
		{
			XmlDocument doc = MessageNode.OwnerDocument;

			XmlElement node = doc.CreateElement(GetType().Name);

			// Sequence, Day and Month are written as enum names.
			node.Attributes.Append(doc.CreateAttribute("Sequence")).Value = Sequence.ToString();
			node.Attributes.Append(doc.CreateAttribute("Day")).Value = Day.ToString();
			node.Attributes.Append(doc.CreateAttribute("Month")).Value = Month.ToString();
			node.Attributes.Append(doc.CreateAttribute("Duration")).Value = Duration.ToString();
			node.Attributes.Append(doc.CreateAttribute("UTCTime")).Value = UTCSendTime();

			MessageNode.AppendChild(node);
		}


	}
}
