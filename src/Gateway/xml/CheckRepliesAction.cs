/*
 * The CheckReplies command. It posts itself inside a Header together with the account and reads
 * the reply as a RepliesReturn.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace LorleDor.Gateway.xml
{
	[System.Serializable]
	[XmlTypeAttribute("CheckReplies")]
	class CheckRepliesAction : Action
	{
		public CheckRepliesAction() : base()
		{
		}

		[XmlAttribute("Command")]
		public override string CommandName
		{
			get { return "CheckReplies"; }
			// The empty setter keeps the name fixed at CheckReplies whatever is assigned.
			set {}
		}
		[XmlIgnore]
		public override ActionTypes ActionType
		{
			get { return ActionTypes.CheckReplies; }
		}

		internal override string GetPost(Account account)
		{
			Header<CheckRepliesAction> body = new Header<CheckRepliesAction>(account, this);
			return body.Serialize();
		}

		internal override Type[] ExtraTypes(bool forPost)
		{
			// RepliesReturn is given for replies so the serializer knows that subtype; posts use
			// the base list.
			if (!forPost)// for return
			{
				return new System.Type[] {typeof(RepliesReturn)};
			}
			return base.ExtraTypes(forPost);
		}
		internal override Return ProcessResponse(string Response)
		{
			try
			{
				// The reply must deserialize as a RepliesReturn, or the cast throws and the catch
				// below throws it again.
				RepliesReturn result = (RepliesReturn)base.ProcessResponse(Response);
				return result;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
