/*
 * A credit reply that also carries a queue of sent messages.
 */
using System.Xml.Serialization;

namespace LorleDor.Gateway.v2
{
	class SentMessagesReturn : CreditReturn
	{
		/// <summary>
		/// Starts as an empty queue, so SentItems is not null unless something assigns null to it.
		/// </summary>
		private Common.MessageQueue _sentItems = new Common.MessageQueue();

		public SentMessagesReturn()
		{
		}

		[XmlArray()]
		public Common.MessageQueue SentItems
		{
			get { return _sentItems; }
			set { _sentItems = value; }
		}
	}
}
