/*
 * Parsed gateway reply holding the downloaded replies and delivery reports. Both lists start
 * empty, and CheckRepliesResult copies them as they are.
 */
using System.Xml.Serialization;
using LorleDor.Common;
using LorleDor.Exceptions;

namespace LorleDor.Gateway.v2
{
    class RepliesReturn : SuccessReturn
    {
        MessageList _replies = new MessageList();
        MessageList _deliveryReports = new MessageList();

        public RepliesReturn() { }

        [XmlArray()]
        public MessageList Replies
        {
            get { return _replies; }
            set { _replies = value; }
        }

        public  MessageList DeliveryReports
        {
            get { return _deliveryReports; }
            set { _deliveryReports = value; }
        }

    }
}
