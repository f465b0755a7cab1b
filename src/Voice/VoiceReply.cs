/*
 * An incoming voice message whose MessageText is a plain stored string, empty until it is set.
 */
namespace LorleDor.Voice
{
	using System;
    using Common;

    [Serializable()]
	internal class VoiceReply : LorleDor.Common.MessageIn
	{
		private string _messageText = "";

		internal VoiceReply()
			: base()
		{ }

		override public string MessageText
		{
			get
			{
				return _messageText;
			}
			set
			{
				_messageText = value;
			}
		}
	}
}
