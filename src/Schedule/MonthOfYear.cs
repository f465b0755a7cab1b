/*
 * Months are numbered from zero, so January is 0 and December is 11.
 */
namespace LorleDor.Schedule
{
    enum MonthOfYear
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
