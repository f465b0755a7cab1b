/*
 * Describes an outgoing MMS with a subject, validity period, delivery report flag and slides, and
 * writes it into an XML messages node. AddToXML writes only the values that differ from their
 * defaults, so a default message yields just the text element. Writing a one-off recurrence also
 * changes Delay on this object.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using LorleDor.Common;

namespace LorleDor.MMS {
    [Serializable()]
    [XmlType("MMS", Namespace = "")]
    internal class MMSMessage : MessageOut {
        #region Fields
        private	bool                _deliveryReport;
        /// <summary>
        /// This default matches the DefaultValue attribute, so the XML serializer leaves the
        /// attribute out unless the value is changed.
        /// </summary>
        private ValidPeriod         _validityPeriod = ValidPeriod.Default;
        private MMSSlides           _slides;
		#endregion  
		#region Constructors
        public MMSMessage() {
        }
		#endregion
		#region Public Properties

        /// <summary>
        /// Reuses the inherited message text as the subject; only the display name changes.
        /// </summary>
        [DisplayName("Subject")]
        public override string MessageText { get { return base.MessageText; } set { base.MessageText = value; } }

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

        [XmlArray]
        public MMSSlides Slides {
            get { return _slides; }
            set { _slides = value;}
        }

        #endregion
        #region Private/Internal Methods

        internal override string PostString() {
            throw new Exception("The method or operation is not implemented.");
        }

		private void AddXMLAttrib(ref XmlElement Element, string Name, string Value) {
			// Append returns the attribute it added, so its value is set in the same expression.
			Element.Attributes.Append(Element.OwnerDocument.CreateAttribute(Name)).Value = Value;
		}

		internal override void AddToXML(ref XmlNode MessagesNode) {
			XmlDocument oDoc = MessagesNode.OwnerDocument;
			XmlElement oRule = oDoc.CreateElement("SMSMessage");
			if (DeliveryReport) {
				AddXMLAttrib(ref oRule, "DeliveryReport", "true");
			}	
			// -1 marks a message without an ID, so no MessageID attribute is written.
			if (MessageID != -1) {
				AddXMLAttrib(ref oRule, "MessageID", MessageID.ToString());
			}	
			if (ValidityPeriod != ValidPeriod.Default) {
				AddXMLAttrib(ref oRule, "ValidityPeriod", ValidityPeriod.ToString());
			}	
			if (PhoneNumber.Length > 0) {
				AddXMLAttrib(ref oRule, "PhoneNumber", PhoneNumber);
			}	
			XmlElement oText = oDoc.CreateElement("MessageText");
			oText.InnerText = MessageText;
			oRule.AppendChild(oText);
			if (Recurring != null) {
				// For type "OO", the recurrence's first delay is copied into Delay and written
				// like a plain delay. Any other recurrence writes its own child element instead.
				if (Recurring.Type == "OO") {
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
