/*
 * Character limits for single and split SMS, separate split sizes for Nokia handsets, and a
 * 20-second delay for broken messages.
 */
namespace LorleDor.SMS
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	public static class Constants
	{
		public const int SMSMessageLength = 160;
		public const int SMSBreakMessageFirst = 152;
		public const int SMSBreakMessageNext = 155;
		public const int SMSBrokenMessageDelay = 20; // seconds
		public const int NokiaBreakMessageFirst = 146;
		public const int NokiaBreakMessageNext = 153;

	}
}
