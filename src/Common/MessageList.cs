/*
 * A serializable list of MessageIn items that adds no members of its own.
 */
using System;
using System.Xml.Serialization;

namespace LorleDor.Common
{
	[System.Serializable]
	public class MessageList : System.Collections.Generic.List<MessageIn>
	{
	}
}
