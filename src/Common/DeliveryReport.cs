using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace LorleDor.Common
{
    /// <summary>
    /// A status update of an MT *TRANSIENT* message (<see cref="MessageOut"/>).
    /// </summary>
    /// <remarks>
    /// If you require more detailed delivery report information, please use the methods for determining such
    /// where the account used to send the message has been set up to return Phase 1 information.  
    /// These are documented in the gateway .Net documents.
    /// </remarks>
    [Serializable]
    public class DeliveryReport : MessageIn
    {
        /// <summary>
        /// Defaults to None, which the DefaultValue attribute also uses when serializing.
        /// </summary>
        MessageDeliveryStatus _status;

        /// <summary>
        /// The <see cref="MessageDeliveryStatus"/> of the message
        /// </summary>
        /// <remarks>Receiving this delivery status means your message is no longer *TRANSIENT* and is
        /// now *DELIVERED* to the handset</remarks>
        [DefaultValue(MessageDeliveryStatus.None)]
        public MessageDeliveryStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// The text is built from the status and is not serialized. Assigned values are ignored.
        /// </summary>
        [XmlIgnore()]
        public override string MessageText
        {
            get { return string.Format("Delivery Status of Message : {0}", _status.ToString()); }
            set { }

        }

    }
}
