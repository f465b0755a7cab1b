/*
 * Represents an outgoing SMS and turns it into either line-based post text or an XML element.
 * Constructors that omit the validity period or delivery report take them from
 * MessageController.Settings, and those that omit an ID use -1. When SplitLongMessages is on, long
 * text is split into numbered parts. CreditCheckText counts parts with the same split, and
 * PostString writes one line per part.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using LorleDor.Common;
using LorleDor.Messaging;

namespace LorleDor.SMS {
    [Serializable()]
    [XmlType("SMS", Namespace = "")]
    public class SMSMessage : MessageOut {
        #region Fields
        private bool _deliveryReport;
        private ValidPeriod _validityPeriod = ValidPeriod.Default;
        #endregion

        #region Constructors
        public SMSMessage() { }

        public SMSMessage(	string Number, 
							string MsgText, 
							int Delay, 
							int MessageId, 
							ValidPeriod validity, 
							bool DeliveryReport) {
			PhoneNumber = Number;
			MessageText = MsgText;
			this.Delay = Delay;
			MessageID = MessageId;
			ValidityPeriod = validity;
			this.DeliveryReport = DeliveryReport;
		}

		public SMSMessage(string Number, 
							string MsgText, 
							int Delay, 
							int MessageId, 
							ValidPeriod validity) {
			PhoneNumber = Number;
			MessageText = MsgText;
			this.Delay = Delay;
			MessageID = MessageId;
			ValidityPeriod = validity;
            // Only the delivery report flag comes from settings here; the validity passed in is
            // kept.
            DeliveryReport = MessageController.Settings.DeliveryReport;
		}

		public SMSMessage(	string Number, 
							string MsgText, 
							int Delay, 
							int MessageId) {
			PhoneNumber = Number;
			MessageText = MsgText;
			this.Delay = Delay;
			MessageID = MessageId;
            ValidityPeriod = MessageController.Settings.ValidityPeriod;
            DeliveryReport = MessageController.Settings.DeliveryReport;
		}

		public SMSMessage(	string Number, 
							string MsgText, 
							int Delay) {
			PhoneNumber = Number;
			MessageText = MsgText;
			this.Delay = Delay;
			// -1 means no message ID. AddToXML then omits the attribute, while PostString still
			// writes -1.
			MessageID = -1;
            ValidityPeriod = MessageController.Settings.ValidityPeriod;
            DeliveryReport = MessageController.Settings.DeliveryReport;
		}

		public SMSMessage(	string Number, 
							string MsgText) {
			PhoneNumber = Number;
			MessageText = MsgText;
			Delay = 0;
			MessageID = -1;
            ValidityPeriod = MessageController.Settings.ValidityPeriod;
            DeliveryReport = MessageController.Settings.DeliveryReport;
		}

        #endregion

        #region Public Properties
        [XmlAttribute]
        [DefaultValue(ValidPeriod.Default)]
        [DisplayName("Validity Period")]
        public ValidPeriod ValidityPeriod {
            get { return _validityPeriod; }
            set { _validityPeriod = value; }
        }

        [XmlAttribute]
        [DisplayName("Delivery Report")]
        [DefaultValue(false)]
        public bool DeliveryReport {
            get { return _deliveryReport; }
            set {_deliveryReport = value;}
        } 
        #endregion

        #region Public Methods

        /// <summary>
        /// Counts how many parts the text will take; MessageText must not be null. Text up to
        /// SMSMessageLength is a single part.
        /// </summary>
        public static int CreditCheckText(string MessageText) {
            int iRtn = 0;
            if (MessageText.Length > Constants.SMSMessageLength) {
                if (MessageController.Settings.SplitLongMessages) {
                    iRtn = GetSplitMessages(MessageText).Count;
                }
                else {
                    // For a non-negative numerator this equals 3 plus the number of whole
                    // NokiaBreakMessageNext blocks in the characters past SMSMessageLength plus
                    // NokiaBreakMessageFirst.
                    iRtn = 2 + (MessageText.Length - Constants.SMSMessageLength - Constants.NokiaBreakMessageFirst + Constants.NokiaBreakMessageNext) / Constants.NokiaBreakMessageNext;
                }
            }
            else {
                iRtn = 1;
            }
            return iRtn;
        }
        #endregion

        #region Private/Internal Methods
        /// <summary>
        /// Breaks text into parts of at most SMSBreakMessageFirst characters for the first part and
        /// SMSBreakMessageNext for the rest, breaking just after the last space or punctuation mark
        /// in each chunk. Both limits must be positive so every pass removes text and the loop
        /// ends.
        /// </summary>
        static private System.Collections.Generic.List<string> GetSplitMessages(string messageText) {
            System.Collections.Generic.List<string> MessageList = new System.Collections.Generic.List<string>();
            char[] splitchar = { ' ', '.', ',', '!', '%', '&', ')', '-', ';', ':' };
            int iMessageLength = Constants.SMSBreakMessageFirst;
            string newSubString;
            string sLeftOverString = messageText;
            while (sLeftOverString.Length > 0) {
                //GET NEXT CHUNK OF MESSAGE
                newSubString = sLeftOverString.Substring(0, Math.Min(iMessageLength, sLeftOverString.Length));
                int iBreakPos = newSubString.Length;
                if (newSubString.Length < sLeftOverString.Length) {//STILL MORE MESSAGE
                    //GET SPACE CHARACTER CLOSEST TO END BUT BEFORE END
                    iBreakPos = newSubString.LastIndexOfAny(splitchar) + 1;
                    //IF NO SPACE, SPLIT AT 'END'
                    if (iBreakPos <= 0)
                        iBreakPos = newSubString.Length;
                }
                // BREAK THE STRING
                newSubString = sLeftOverString.Substring(0, iBreakPos).Trim();
                // Each part and the remainder are trimmed, so spaces at a break are dropped and
                // never start the next chunk.
                MessageList.Add(newSubString);
                // REMOVE CHUNK FROM MESSAGE
                sLeftOverString = sLeftOverString.Substring(iBreakPos).Trim();
                iMessageLength = Constants.SMSBreakMessageNext;
            }
            return MessageList;
        }

        internal override string PostString() {
            System.Collections.Generic.List<string> MessageList = new System.Collections.Generic.List<string>();
            // Carriage returns are dropped first, but the length test on the next line still uses
            // the original MessageText.
            string sText = MessageText.Replace("\r", "");
            if (MessageController.Settings.SplitLongMessages && MessageText.Length > Constants.SMSMessageLength) {
                MessageList = GetSplitMessages(sText);
                // Newlines are escaped to a literal backslash-n only after splitting, so each
                // counts as one character in the split. The counters go outside the split limit:
                // with three parts, the first ends in "...(1/3)" and the others start with "(2/3)"
                // and "(3/3)".
                string newSubString = MessageList[0].Replace("\n", "\\n") + String.Format("...(1/{0})", MessageList.Count);
                MessageList[0] = newSubString;
                for (int i = 1; i < MessageList.Count; i++) {
                    newSubString = String.Format("({0}/{1})", i + 1, MessageList.Count) + MessageList[i];
                    MessageList[i] = newSubString.Replace("\n", "\\n");
                }
            }
            else {
                sText = sText.Replace("\n", "\\n");
                MessageList.Add(sText);
            }

            string sRtn = "";
            int ID = MessageID;
            int iDelay = Delay;
            // Every part reuses the same ID, number and validity. Each part becomes one
            // space-separated line: ID, number, delay, validity as an int, 1 or 0 for the delivery
            // report, then the text.
            foreach (string sMessagePart in MessageList) {
                sRtn += String.Format("\n{0} {1} {2} {3} {4} {5}",
                    ID,
                    CleanPhoneNumber,
                    iDelay,
                    (int)ValidityPeriod,
                    (DeliveryReport) ? 1 : 0,
                    sMessagePart);
                // Each later part is sent 20 seconds later than the one before, so the parts go
                // in order.
                iDelay += Constants.SMSBrokenMessageDelay;
            }
            // Parts are joined by newlines, and trimming the leading one leaves no empty first
            // line.
            return sRtn.TrimStart('\n');
        }

        private void AddXMLAttrib(ref XmlElement Element, string Name, string Value) {
            Element.Attributes.Append(Element.OwnerDocument.CreateAttribute(Name)).Value = Value;
        }

        /// <summary>
        /// Uses the same attribute layout as the MMS message: each attribute is written only when
        /// it differs from its default, the text goes in a child element, and then comes the delay
        /// or the recurrence.
        /// </summary>
        internal override void AddToXML(ref XmlNode MessagesNode) {
            XmlDocument oDoc = MessagesNode.OwnerDocument;
            XmlElement oRule = oDoc.CreateElement("SMSMessage");
            if (DeliveryReport) {
                AddXMLAttrib(ref oRule, "DeliveryReport", "true");
            }
            if (MessageID != -1) {
                AddXMLAttrib(ref oRule, "MessageID", MessageID.ToString());
            }
            if (ValidityPeriod != ValidPeriod.Default) {
                AddXMLAttrib(ref oRule, "ValidityPeriod", ValidityPeriod.ToString());
            }
            // The number is written whenever one is set, with or without a leading "+".
            if (PhoneNumber.Length > 0) {
                AddXMLAttrib(ref oRule, "PhoneNumber", PhoneNumber);
            }
            XmlElement oText = oDoc.CreateElement("MessageText");
            oText.InnerText = MessageText;
            oRule.AppendChild(oText);
            if (Recurring != null) {
                if (Recurring.Type == "OO") {
                    // A one-off recurrence overwrites this message's Delay with its first delay,
                    // so a later PostString uses that value too.
                    Delay = Recurring.FirstDelay;
                    if (Delay != 0) {
                        AddXMLAttrib(ref oRule, "Delay", Delay.ToString());
                    }
                }
                else {
                    Recurring.AddToXML(ref oRule);
                }
            }
            else if (Delay != 0) {
                AddXMLAttrib(ref oRule, "Delay", Delay.ToString());
            }
            MessagesNode.AppendChild(oRule);
        }

        #endregion
    }
}
