/*
 * An outgoing email message that keeps its address in the inherited PhoneNumber property. It
 * renders itself either as one space-separated post line or as an EmailMessage XML element. Both
 * renderings read Recurring: a null schedule or type "OO" is a one-off send, and any other type is
 * a recurrence whose parameters are written out.
 */
using System;
using System.Xml;

using LorleDor.Common;
using LorleDor.Utils;

namespace LorleDor.Email
{
	[Serializable]
	[System.Xml.Serialization.XmlType(TypeName="email",Namespace="")]
	internal class EmailMessage : MessageOut {

		public EmailMessage() { }
		public EmailMessage(string emailaddress, string MsgText, int Delay, int MessageId) {
			this.PhoneNumber = emailaddress;
			this.MessageText = MsgText;
			this.Delay = Delay;
			this.MessageID = MessageId;
		}
		/// <summary>
		/// Unlike the parameterless constructor, this constructor and the next set MessageID to 0
		/// rather than leaving -1, so AddToXML writes a MessageID attribute.
		/// </summary>
		public EmailMessage(string emailaddress, string MsgText, int Delay) {
			this.PhoneNumber = emailaddress;
			this.MessageText = MsgText;
			this.Delay = Delay;
			this.MessageID = 0;
		}
		public EmailMessage(string emailaddress, string MsgText) {
			this.PhoneNumber = emailaddress;
			this.MessageText = MsgText;
			this.Delay = 0;
			this.MessageID = 0;
		}

		public static int CreditCheckText(string MessageText) {
			return 0;
		}

		internal override string PostString() {

			// Fix cr/lf in message body
			string messageBody = MessageText.Replace("\n", "\\n");

			// The one-off form has six fields, with two literal zeros before the body, so ID 5
			// with delay 30 gives "5 <address> 30 0 0 <body>".
			if (Recurring == null || Recurring.Type == "OO") {
				return string.Format("{0} {1} {2} {3} {4} {5}", MessageID, PhoneNumber, Delay, 0, 0, messageBody);
			}
			else {
                // Overwrites the stored Delay with the schedule's first delay, so building the
                // post changes the object. The casts throw InvalidCastException when Recurring is
                // not a Schedule.Recurrence.
                Delay = Recurring.FirstDelay;
				return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", Recurring.Type, MessageID, PhoneNumber, Delay, ((Schedule.Recurrence)Recurring).Duration, ((Schedule.Recurrence)Recurring).Param1, ((Schedule.Recurrence)Recurring).Param2, 0, messageBody);
			}
		}

		private void AddXMLAttrib(ref XmlElement Element, string Name, string Value) {
			// Append returns the attribute it added, so its Value can be set in the same
			// expression.
			Element.Attributes.Append(Element.OwnerDocument.CreateAttribute(Name)).Value = Value;
		}
		internal override void AddToXML(ref XmlNode MessagesNode) {
			XmlDocument doc = MessagesNode.OwnerDocument;

			XmlElement myMessage = doc.CreateElement("EmailMessage");
			if (MessageID != -1) AddXMLAttrib(ref myMessage, "MessageID", MessageID.ToString());
			// The address attribute is written whenever an address is set.
			if (PhoneNumber.Length > 0) AddXMLAttrib(ref myMessage, "EmailAddress", PhoneNumber);

			XmlElement myMessageText = doc.CreateElement("MessageText");
			myMessageText.InnerText = MessageText;
			myMessage.AppendChild(myMessageText);

			// For a one-off schedule, Delay is replaced by FirstDelay and written only if
			// non-zero. For a recurring schedule, the schedule writes its own attributes and Delay
			// is not written.
			if (Recurring != null) {
				if (Recurring.Type == "OO") {
                    Delay = Recurring.FirstDelay;
					if(Delay != 0) AddXMLAttrib(ref myMessage, "Delay", Delay.ToString());
				}
				else {
					Recurring.AddToXML(ref myMessage);
				}
			}
			else if (Delay != 0) AddXMLAttrib(ref myMessage, "Delay", Delay.ToString());
			MessagesNode.AppendChild(myMessage);
		}
	}
}
