using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

using LorleDor.Utils;

namespace LorleDor.Common
{
    /// <summary>
    /// Base for all outgoing messages.
    /// </summary>
    [Serializable]
    public abstract class MessageOut : Message {
        /// <summary>
        /// Starts as an empty string rather than null so members that call string methods on it
        /// work before it is set.
        /// </summary>
        private string _phoneNumber = "";
        private string _messageText = "";

        /// <summary>
        /// Destination phone number. International
        /// format (+61...). 
        /// </summary>
        [DisplayName("Phone Number"), XmlAttribute]
        public string PhoneNumber {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        /// <summary>
        /// PhoneNumber as it is posted. Removes non-numeric 
        /// characters other than leading +.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        internal string CleanPhoneNumber {
            get {

                // Checks for a leading plus before stripping, because the regex removes it with
                // every other non-digit.
                bool startsWithPlus = _phoneNumber.StartsWith("+");
                // For example "+61 (4) 1234-5678" becomes "+614 12345678" with spaces removed,
                // giving "+61412345678".
                string cleanNumber = Regex.Replace(_phoneNumber, @"[^\d]", "");
                if (startsWithPlus)
                    cleanNumber = string.Format("+{0}", cleanNumber);

                return cleanNumber;
            }
        }

        /// <summary>
        /// No range check is applied, so a negative delay is stored as given.
        /// </summary>
        private int _delay;

        /// <summary>
        /// Number of seconds to delay after
        /// message is received by Sender.
        /// </summary>
        [DefaultValue(0), XmlAttribute, DisplayName("Delay")]
        public int Delay {
            get { return _delay; }
            set { _delay = value; }
        }

        /// <summary>
        /// Message contents.
        /// </summary>
        [DisplayName("Message Text")]
        public virtual string MessageText {
            get { return _messageText; }
            set { _messageText = value; }
        }

        /// <summary>
        /// Shown in property grids through StringConverter; null means the message is not
        /// recurring.
        /// </summary>
        private Schedule.Scheduled _recurring;
        /// <summary>
        /// Recurring Schedule.
        /// </summary>
        [TypeConverter(typeof(StringConverter)), DisplayName("Schedule")]
        internal Schedule.Scheduled Recurring {
            get { return _recurring; }
            set { _recurring = value; }
        }

        internal abstract string PostString();
        internal abstract void AddToXML(ref XmlNode MessagesNode);

        MessageDeliveryStatus _deliverystatus;

        /// <summary>
        /// MessageESME delivery status.
        /// </summary>
        public MessageDeliveryStatus DeliveryStatus {
            get { return _deliverystatus; }
            set { _deliverystatus = value; }
        }

        /// <summary>
        /// Tick zero, that is 1 January 0001, stands for no delivery time yet.
        /// </summary>
        private DateTime _deliveryTime = new DateTime(0);
        /// <summary>
        /// Gateway delivery time, in UTC
        /// </summary>
        public DateTime DeliveryTime {
            get { return _deliveryTime; }
            set { _deliveryTime = value; }
        }

        MessageSendStatus _sendstatus;

        /// <summary>
        /// Gateway Send Status code.
        /// </summary>
        public MessageSendStatus SendStatus {
            get { return _sendstatus; }
            // Only code inside this assembly can set the send status.
            internal set { _sendstatus = value; }
        }

        int _batchNumber;
        internal int BatchNumber {
            get { return _batchNumber; }
            set { _batchNumber = value; }
        }
    }
}
