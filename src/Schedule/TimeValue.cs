using System;

namespace LorleDor.Schedule
{
    /// <summary>
    /// A time of day, to the minute, at which a schedule sends. As a DateTime it is that time
    /// today, and it formats as a DateTime does ("hh:mm tt").
    /// </summary>
    [Serializable]
    public struct TimeValue : IFormattable
    {
        private int _hour;
        private int _minute;

        public TimeValue(int hour, int minute)
        {
            _hour = hour;
            _minute = minute;
        }

        public int Hour
        {
            get { return _hour; }
            set { _hour = value; }
        }

        public int Minute
        {
            get { return _minute; }
            set { _minute = value; }
        }

        /// <summary>
        /// The first full or half hour after now: 10:17 gives 10:30, and 23:50 gives 0:00.
        /// </summary>
        public static TimeValue NextHalfHour
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime next = now.Date.AddHours(now.Hour).AddMinutes(now.Minute < 30 ? 30 : 60);
                return new TimeValue(next.Hour, next.Minute);
            }
        }

        public static explicit operator DateTime(TimeValue time)
        {
            return DateTime.Today + time;
        }

        public static DateTime operator +(DateTime date, TimeValue time)
        {
            return date.Date.AddHours(time._hour).AddMinutes(time._minute);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return ((DateTime)this).ToString(format, formatProvider);
        }

        public override string ToString()
        {
            return ToString("hh:mm tt", null);
        }
    }
}
