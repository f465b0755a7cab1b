/*
 * Wraps an account and one action in a root XML element and turns them into the post body sent to
 * the gateway. Serialize runs the XmlSerializer with no namespaces and loads the text into an
 * XmlDocument, so the action can change the tree through AddCustomXML; it then writes the document
 * back out as a string. The serializer for each closed generic type is built lazily on first use,
 * with the action's post-time extra types.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using LorleDor.Resources;
using System.Xml;

namespace LorleDor.Gateway.xml
{
    [XmlRoot("LorleDor", Namespace = "")]
    internal class Header<ActionType> where ActionType : Action
    {
        private Account _account;
        internal ActionType _action;
        // One serializer per action type, as the framework does not cache one built with extra
        // types.
        private static XmlSerializer _serializer;

        internal Header()
        {
        }
        internal Header(Account account, ActionType action)
        {
            _account = account;
            _action = action;
        }
        public Account Account
        {
            get { return _account; }
            set { _account = value; }
        }
        public ActionType Action
        {
            get { return _action; }
            set { _action = value; }
        }
        internal virtual Type[] ExtraTypes()
        {
            return this.Action.ExtraTypes(true);
        }

        internal string Serialize()
        {
            XmlSerializerNamespaces xmlNamespaces = new XmlSerializerNamespaces();
            xmlNamespaces.Add("", ""); //keep it blank
            StringWriter sw = new StringWriter(new StringBuilder());
            if (_serializer == null)
                _serializer = new XmlSerializer(this.GetType(), this.ExtraTypes());
            _serializer.Serialize(sw, this, xmlNamespaces);
            XmlDocument postXML = new XmlDocument();
            postXML.LoadXml(sw.ToString());
            // The action edits the parsed document in place, so anything it adds or changes ends
            // up in the returned text.
            this.Action.AddCustomXML(ref postXML);

            sw = new StringWriter(new StringBuilder());
            postXML.Save(sw);
            return sw.ToString();
        }
    }
}
