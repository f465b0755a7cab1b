/*
 * Turns a queue of outgoing messages into a SendMessages XML action. GetPost wraps the account and
 * this action in a Header and serializes it. ExtraTypes names the concrete types the serializer
 * must know when posting, and none when reading a reply. AddCustomXML writes each queued message
 * as its own node under one Messages element.
 */
namespace LorleDor.Gateway.xml
{
	using System;
	using System.Xml;
	using System.Xml.Serialization;

	using Common;
    using LorleDor.SMS;
    using LorleDor.MMS;

	[XmlType("SendMessages")]
	[Serializable()]
	internal class SendMessagesAction : Action
	{
		private MessageQueue _messages;

		[XmlIgnore()]
		public override ActionTypes ActionType
		{
			get { return ActionTypes.SendMessages; }
		}

		[XmlAttribute("Command")]
		override public string CommandName
		{
			get { return "SendMessages"; }
			// The setter does nothing. XmlSerializer needs a writable property, and the command
			// name must stay fixed.
			set { ; }
		}

		internal SendMessagesAction() { }
		internal SendMessagesAction(MessageQueue Messages)
		{
			this._messages = Messages;
		}

		internal override string GetPost(Account account)
		{
			Header<SendMessagesAction> h = new Header<SendMessagesAction>(account, this);
			return h.Serialize();
		}


		internal override Type[] ExtraTypes(bool forPost)
		{
			// Only a post can contain these types: the queue, both message kinds and the schedule
			// type.
			if (forPost)
				return new Type[] { typeof(Action),
                    typeof(SendMessagesAction), 
                    typeof(MessageQueue),
                    typeof(SMSMessage),
                    typeof(MMSMessage), 
                    typeof(global::LorleDor.Schedule.Scheduled)
                    };
			else
				return new Type[] { };
		}

		/// <summary>
		/// Each queued message appends its own node under a Messages element, which is then
		/// attached below the LorleDor/Action element; the document must already contain that path.
		/// </summary>
		internal override void AddCustomXML(ref XmlDocument doc)
		{
			XmlNode root = doc.CreateElement("Messages");
			foreach (MessageOut message in _messages)
			{
				message.AddToXML(ref root);
			}
			doc["LorleDor"]["Action"].AppendChild(root);
		}

	}
}
