/*
 * Shared base for monthly rules, adding the Months interval, which defaults to 1.
 */
using System;

namespace LorleDor.Schedule
{
	[Serializable()]
	abstract class MonthlyRecurrence : Recurrence
	{
		int _months = 1;
		public int Months
		{
			get { return _months; }
			set { _months = value; }
		}
	}
}
