/*
 * Scheduling enums: DayOfWeek runs from Monday=1 to Sunday=7 and DaySequence from First=1 to
 * Fifth=5. DaysOfWeekMask gives each day one bit, so Monday|Friday is 0x11.
 */
namespace LorleDor.Schedule
{
	using System;
    
	enum DayOfWeek
	{
        Monday = 1,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }

    enum DaySequence
    {
        First = 1,
        Second,
        Third,
        Fourth,
        Fifth
    }

    [Flags]
    internal enum DaysOfWeekMask
    {
        Monday = 0x01,
        Tuesday = 0x02,
        Wednesday = 0x04,
        Thursday = 0x08,
        Friday = 0x10,
        Saturday = 0x20,
        Sunday = 0x40
    }

}
