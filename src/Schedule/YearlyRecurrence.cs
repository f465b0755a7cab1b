/*
 * Shared base for yearly rules, holding the month the rule fires in. Subclasses send it as Param2
 * and write it to XML.
 */
using System;
using System.ComponentModel;

namespace LorleDor.Schedule
{
    [Serializable()]
    abstract class YearlyRecurrence : Recurrence
    {
        MonthOfYear _month;

        [Description("the month of the year"), Category("Recurrence Pattern")]
        public MonthOfYear Month
        {
            get { return _month; }
            set { _month = value; }
        }

    }
}
