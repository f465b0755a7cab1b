/*
 * XML action asking the gateway to change the account password. GetPost wraps this object together
 * with the account in a Header and serialises it.
 */
using System;
using System.Xml.Serialization;

namespace LorleDor.Gateway.xml
{
	[Serializable]
	[XmlType("ChangePassword")]
	class ChangePasswordAction : Action
	{
		private string _newPassword;

		[XmlAttribute("Command")]
		public override string CommandName
		{
			get { return "ChangePassword"; }
			// The empty setter keeps the command fixed while giving XmlSerializer the read-write
			// property it needs to emit the attribute.
			set { }
		}

		[XmlIgnore()]
		public override ActionTypes ActionType
		{
			get { return ActionTypes.ChangePassword; }
		}

		internal ChangePasswordAction(string NewPassword)
		{
			_newPassword = NewPassword;
		}

		[XmlAttribute("NewPassword")]
		public string NewPassword
		{
			get { return _newPassword; }
			set { _newPassword = value; }
		}


		internal override string GetPost(Account account)
		{
			Header<ChangePasswordAction> header = new Header<ChangePasswordAction>(account, this);
			return header.Serialize();
		}

	}

}
