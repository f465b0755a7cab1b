/*
 * The CheckCredit command. It posts itself inside a Header together with the account, reads the
 * reply as a CreditReturn, and keeps that reply's balance.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace LorleDor.Gateway.xml
{
	[System.Serializable]
	[XmlTypeAttribute("CheckCredit")]
	class CheckCreditAction : Action
	{
		private int _balance;

		public CheckCreditAction() : base()
		{
		}

		[XmlAttribute("Command")]
		public override string CommandName
		{
			get { return "CheckCredit"; }
			// The setter discards any value, so the command name stays CheckCredit even if
			// something assigns it.
			set {}
		}
		[XmlIgnore]
		public override ActionTypes ActionType
		{
			get { return ActionTypes.CheckCredit; }
		}

		internal override string GetPost(Account account)
		{
			Header<CheckCreditAction> body = new Header<CheckCreditAction>(account, this);
			return body.Serialize();
		}

		internal override Type[] ExtraTypes(bool forPost)
		{
			// For replies, CreditReturn is the only extra type; for posting, the base list holding
			// this action type is used.
			if (!forPost)// for return
			{
				return new System.Type[] {typeof(CreditReturn)};
			}
			return base.ExtraTypes(forPost);
		}
		internal override Return ProcessResponse(string Response)
		{
			try
			{
				// The cast works only if the reply deserialized as a CreditReturn; a failed cast
				// is caught below and thrown again.
				CreditReturn result = (CreditReturn)base.ProcessResponse(Response);
				this._balance = result.Balance;
				return result;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Stays 0 until a reply has been processed.
		/// </summary>
		internal int Balance
		{
			get { return _balance; }
		}
	}
}
