/*
 * Return type for reply checks that adds a serialized list of replies, created up front so parsing
 * can add to it without a null check.
 */
using LorleDor.Common;
using System.Xml.Serialization;
using LorleDor.Gateway;

namespace LorleDor.Gateway.xml {
    internal class RepliesReturn : Return {
        MessageList _replies = new MessageList();

        internal RepliesReturn() : base() { }

        [XmlArray]
        public MessageList Replies {
            get { return _replies; }
            set { _replies = value; }
        }
    }
}
