using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace LorleDor.Schedule
{
	/// <summary>
	/// An instance of this class instructs the Messaging class to send a message or messages at a certain date and time.
	/// </summary>
	[XmlInclude(typeof(YearlyDateRecurrence))]
	[XmlInclude(typeof(DailyRecurrence))]
	[XmlInclude(typeof(WeekDayRecurrence))]
	[XmlInclude(typeof(YearlyDayRecurrence))]
	[XmlInclude(typeof(MonthlyDayRecurrence))]
	[XmlInclude(typeof(MonthlyDateRecurrence))]
	[XmlInclude(typeof(YearlyRecurrence))]
	[XmlInclude(typeof(MonthlyRecurrence))]
	[XmlInclude(typeof(WeeklyRecurrence))]
	class Scheduled
	{
		/// <summary>
		/// A new schedule starts today at the next half hour.
		/// </summary>
		private DateTime _startDate = DateTime.Today;
		private TimeValue _sendTime = TimeValue.NextHalfHour;

		/// <summary>
		/// This is the date when the first message will be sent.
		/// </summary>
		[Category("Schedule Start"), Description("The date the recurrence will start.")]
		public DateTime StartDate
		{
			get { return _startDate; }
			set { _startDate = value; }
		}

		/// <summary>
		/// This is the time when the first message will be sent.
		/// </summary>
		[Category("Schedule Start"),Description("The time that the message will be sent for each recurrence"),TypeConverter(typeof(UI.Editors.TimeConverter))]
		public TimeValue SendTime
		{
			get { return _sendTime; }
			set { _sendTime = value; }
		}

		/// <summary>
		/// Converts the local send time to UTC and formats it with the current culture's short time
		/// pattern, so the text varies with culture.
		/// </summary>
		internal string UTCSendTime()
		{
			return ((System.DateTime)(this._sendTime)).ToUniversalTime().ToShortTimeString();
		}
		/// <summary>
		/// Type code and parameters for a one-off send; recurrence subclasses override them.
		/// </summary>
		internal virtual string Type { get { return "OO"; } }
		internal virtual int Param1 { get { return 0; } }
		internal virtual int Param2 { get { return 0; } }
		internal virtual void AddToXML(ref XmlElement MessageNode)
		{
		}

		/// <summary>
		/// This will return the number of seconds until the first recurrence of the schedule.
		/// </summary>
		internal virtual int FirstDelay
		{
			get
			{
				// Combines the start date with the send time.
				DateTime dt = this.StartDate + this.SendTime;
				if (DateTime.Now.CompareTo(dt) == -1)
				{
					// Fractional seconds are truncated: 90.7 seconds gives 90.
					return (int)dt.Subtract(DateTime.Now).TotalSeconds;
				}
				else
				{
					// A start time now or already past gives 0, never a negative delay.
					return 0;
				}
			}
		}
		public override string ToString()
		{
			// hh is the 12-hour clock with a leading zero, and tt adds AM or PM.
			return string.Format("Message will be sent on {0:d} at {1:hh:mm tt}", StartDate, SendTime);
		}
	}

	/// <summary>
	/// Adds an end condition to a schedule: either none, or an end date.
	/// </summary>
	internal abstract class Recurrence : Scheduled
	{
		private bool _recurIndefinitely = true;
		private DateTime _endDate;

		/// <summary>
		/// This specifies if the schedule will recur until deleted.
		/// </summary>
		[Category("Schedule End"), Description("Keep recurring until recurrence is deleted")]
		public bool RecurIndefinitely
		{
			get { return _recurIndefinitely; }
			set { _recurIndefinitely = value; }
		}

		/// <summary>
		/// If not recurring indefinitely the recurrence will stop on or before this date.
		/// </summary>
		[Category("Schedule End"), Description("Stop the recurrence on this date")]
		public DateTime EndDate
		{
			get { return _endDate; }
			set { _endDate = value; }
		}
		internal virtual int Duration
		{
			get 
			{
				if(_recurIndefinitely)
				{
					// Indefinite recurrence is expressed as the span to a date a hundred years
					// ahead, held to the largest int as those seconds do not fit in one.
					DateTime dtNow = DateTime.Now;
					DateTime dt100 = dtNow.AddYears(100);
					TimeSpan ts = dt100.Subtract(DateTime.Now);
					return (int)Math.Min(ts.TotalSeconds, int.MaxValue);
				}
				else
				{
					if (DateTime.Now.CompareTo(EndDate) == -1)
				    {
						return (int)EndDate.Subtract(DateTime.Now).TotalSeconds;
				    }
					else
				    {
						// An end date now or already past gives 0, never a negative duration.
						return 0;
				    }
				}
			}
		}
		protected string SequenceText(int Sequence)
		{
			string sSequence;

			// 11 to 13 take "th" whatever the last digit is: 11th, 112th.
			int lastTwo = Sequence % 100;
			if (lastTwo >= 11 && lastTwo <= 13)
			{
				return string.Format("{0}{1}", Sequence, "th");
			}

			// Otherwise the last digit decides: 21st, 22nd, 103rd, 10th.
			switch ((Sequence % 10))
			{
				case 1:
					sSequence = "st";
					break;
				case 2:
					sSequence = "nd";
					break;
				case 3:
					sSequence = "rd";
					break;
				default:
					sSequence = "th";
					break;
			}
			return string.Format("{0}{1}", Sequence, sSequence);
		}
	}
}
