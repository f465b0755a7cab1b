/*
 * Describes a weekly recurrence: a mask of days and an interval in weeks, defaulting to Monday
 * every week. The base class reads it through Type "WW", with Param1 as the mask's integer value
 * and Param2 as the week interval. ToString gives a readable summary, and AddToXML writes the rule
 * as an element named after the class.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using LorleDor.UI.Editors;

namespace LorleDor.Schedule {
    [Serializable()]
    internal class WeeklyRecurrence : Recurrence {
        #region Properties
        /// <summary>
        /// FlagEnumUIEditor lets a property grid pick several days for the mask.
        /// </summary>
        [
        Description("Which days to send the message on"),
        Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor)),
        Category("Recurrence Pattern")
        ]
        public DaysOfWeekMask Days {
            get { return _days; }
            set { _days = value; }
        }

        [
        Description("message will be sent every X number of weeks"),
        Category("Recurrence Pattern")
        ]
        public int Weeks {
            get { return _weeks; }
            set { _weeks = value; }
        }

        #endregion

        #region Internal Properties
        internal override string Type {
            get { return "WW"; }
        }

        internal override int Param1 {
            get { return (int)Days; }
        }

        internal override int Param2 {
            get { return Weeks; }
        }
        #endregion

        public override string ToString() {
            // A Weeks value of 1 reads "every Week"; other values go through SequenceText.
            // SendTime is shown in 12-hour form, such as 09:30 AM.
            return string.Format("Message will be sent every {0} on {1} at {2:hh:mm tt}", 
                (Weeks==1) ? "Week" : SequenceText(Weeks) + " weeks", Days.ToString(), (DateTime)SendTime);
        }

        internal override void AddToXML(ref XmlElement MessageNode) {
            XmlDocument oDoc = MessageNode.OwnerDocument;
            XmlElement oRule = oDoc.CreateElement(this.GetType().Name);

            oRule.Attributes.Append(oDoc.CreateAttribute("Days")).Value = Days.ToString();
            oRule.Attributes.Append(oDoc.CreateAttribute("Weeks")).Value = Weeks.ToString();
            oRule.Attributes.Append(oDoc.CreateAttribute("Duration")).Value = Duration.ToString();
            // The send time is written through UTCSendTime rather than as local time.
            oRule.Attributes.Append(oDoc.CreateAttribute("UTCTime")).Value = UTCSendTime();
            MessageNode.AppendChild(oRule);
        }

        #region Fields

        private DaysOfWeekMask  _days = DaysOfWeekMask.Monday;
        private int             _weeks = 1;

        #endregion
    }
}
