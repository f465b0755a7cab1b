using System.Xml;
using LorleDor.Common;

using System;
using System.Xml.Serialization;

namespace LorleDor.Voice
{
    [Serializable]
    [XmlTypeAttribute("Voice", Namespace = "", IncludeInSchema = true)]
    public class VoiceMessage : MessageOut
    {
        #region Constructors
        /// <summary>
        /// parameterless constructor
        /// </summary>
        public VoiceMessage()
            : base()
        {
        }

        /// <summary>
        /// constructor for VoiceMessage
        /// </summary>
        /// <param name="Number">phone number of the recepient in E.164 format</param>
        /// <param name="MsgText">the text to be sent</param>
        /// <param name="Delay">the duration of the delay in seconds</param>
        /// <param name="MessageId">a unique id to identify client side</param>
        public VoiceMessage(string Number, string MsgText, int Delay, int MessageId)
        {
            PhoneNumber = Number;
            MessageText = MsgText;
            this.Delay = Delay;
            MessageID = MessageId;
        }

        /// <summary>
        /// an overload of the constructor allowing to leave out  messageId
        /// </summary>
        /// <param name="Number">phone number of the recepient in E.164 format</param>
        /// <param name="MsgText">the text to be sent</param>
        /// <param name="Delay">the duration of the delay in seconds</param>
        public VoiceMessage(string Number, string MsgText, int Delay)
        {
            PhoneNumber = Number;
            MessageText = MsgText;
            this.Delay = Delay;
            MessageID = -1;
        }

        /// <summary>
        /// an overload of the constructor allowing to just create a basic message
        /// </summary>
        /// <param name="Number">phone number of the recepient in E.164 format</param>
        /// <param name="MsgText">the text to be sent</param>
        /// 
        public VoiceMessage(string Number, string MsgText)
        {
            PhoneNumber = Number;
            MessageText = MsgText;
            Delay = 0;
            MessageID = -1;
        }
              #endregion Constructors

        #region Overrides of abstract methods
        /// <summary>
        /// Renders a message as necessary for the gateway
        /// override of abstract method
        /// </summary>
        /// <returns>rendering of the message</returns>
        internal override string PostString()
        {
            // Without a schedule, or with type "OO", the gateway line has no type prefix and zero
            // duration and repeat fields. Example: ID 7, number 4412, delay 30 gives "7 V4412 30 0
            // 0 text".
            if (Recurring == null || Recurring.Type == "OO")
            {
                return String.Format("{0} V{1} {2} 0 0 {3}",
                    MessageID,
                    CleanPhoneNumber,
                    Delay,
                    MessageText);
            }

            // A repeating schedule overwrites Delay with its first delay, so the value passed to
            // the constructor is lost once this runs.
            this.Delay = Recurring.FirstDelay;
            return String.Format("{0} {1} V{2} {3} {4} {5} {6} 0 {7}",
                Recurring.Type,
                MessageID,
                CleanPhoneNumber,
                Delay,
                ((Schedule.Recurrence)Recurring).Duration,
                Recurring.Param1,
                Recurring.Param2,
                MessageText);           
        }
        
        /// <summary>
        /// Adds an attribute to an element.
        /// </summary>
        /// <param name="Element">Element to add the attribute to.</param>
        /// <param name="Name">Attribute name.</param>
        /// <param name="Value">Attribute value.</param>
        private void AddXMLAttrib(ref XmlElement Element, String Name, String Value)
        {
            // The attribute is created by the element's own document, because nodes from another
            // document cannot be appended.
            Element.Attributes.Append(Element.OwnerDocument.CreateAttribute(Name)).Value = Value;            
        }


        /// <summary>
        /// Appends an xml version of the message to the Messages Element
        /// </summary>
        /// <param name="MessagesNode">the XmlNode corresponding to the Messages element that the new node
        /// should be appended to</param>
        internal override void AddToXML(ref XmlNode MessagesNode)
        {
            XmlDocument ParentDocument = MessagesNode.OwnerDocument;
            XmlElement MessageNode = ParentDocument.CreateElement("VoiceMessage");
            //add the attributes

            if (MessageID != -1)
            {
                // -1 marks a message with no client-side ID, so the attribute is left out.
                AddXMLAttrib (ref MessageNode,"MessageID", MessageID.ToString());
            }

            // The number is written whenever one is set, with or without a leading "+".
            if (PhoneNumber.Length > 0)
            {
                AddXMLAttrib(ref MessageNode, "PhoneNumber", PhoneNumber);
            }

            //message node should come before 
            //one time options

            XmlElement MessageTextNode = ParentDocument.CreateElement("MessageText");
            MessageTextNode.InnerText = MessageText;
            MessageNode.AppendChild(MessageTextNode);

            if (Recurring != null)
            {
                if (Recurring.Type == "OO")
                {
                    // Type "OO" sets Delay from the schedule, and a zero delay writes no Delay
                    // attribute. Other schedule types write their own XML after MessageText,
                    // keeping the text first.
                    Delay = Recurring.FirstDelay;
                    if (Delay != 0)
                    {
                        AddXMLAttrib(ref MessageNode, "Delay", Delay.ToString());
                    }
                }
                else
                {
                    Recurring.AddToXML (ref MessageNode);
                }
            }
            else if (Delay != 0)
            {
                AddXMLAttrib(ref MessageNode, "Delay", Delay.ToString());
            }
            // The finished element is appended to the Messages node only after all attributes and
            // children are added.
            MessagesNode.AppendChild(MessageNode);
        }
        #endregion Overrides of abstract methods

    }
}
