using System;

using LorleDor.Common;

namespace LorleDor.SMS
{
	/// <summary>
    /// A reply to an earlier SMS message.
	/// </summary>
	[Serializable]
	public class SMSReply : MessageIn {

		private string _messageText = "";
		public override string MessageText {
			get { return _messageText; }
			set { _messageText = value; }
		}

		/// <summary>
		/// The internal constructor means only this assembly creates replies.
		/// </summary>
		internal SMSReply() { }
	}
}
