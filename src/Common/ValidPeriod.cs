namespace LorleDor.Common
{
    /// <summary>
    /// This enumeration allows you to specify the time for which a Message has to be delivered.<br/>
    /// This is helpful in case the intended recipient's mobile is switched off.
    /// </summary>
    public enum ValidPeriod
    {
        /// <summary>
        /// The system's default valid period i.e. 7 days.
        /// </summary>
        Default = 168,

        /// <summary>
        /// 0 minutes
        /// </summary>
        Minimum = 0,

        /// <summary>
        /// 1 hour
        /// </summary>
        OneHour = 11,

        /// <summary>
        /// 6 hours
        /// </summary>
        SixHours = 71,

        /// <summary>
        /// 24 hours
        /// </summary>
        OneDay = 167,

        /// <summary>
        /// 3 days
        /// </summary>
        ThreeDays = 169, //round it up

        /// <summary>
        /// 7 days
        /// </summary>
        OneWeek = 173, //round it up

        /// <summary>
        /// 9.25 months
        /// </summary>
        Maximum = 255
    }
}
