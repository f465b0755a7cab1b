/*
 * Base for gateway actions: each subclass supplies the post body for an account, its action type,
 * and how to turn a response or a messaging exception into a Return. The shared ProcessResponse<T>
 * rewrites the gateway's HTML-like reply into parseable XML line by line and lowercases every
 * element and attribute name. It then reads a status code, text and data lines from the body and
 * title. That status code selects which exception, if any, is attached to the result. All parsing
 * runs under one static lock shared by every action.
 */
using System;

using System.Collections.Generic;


using LorleDor.Exceptions;


using System.Xml;





namespace LorleDor.Gateway.v2
{
    abstract class Action : IAction
    {
        internal abstract string GetPost(Account account);
        public abstract ActionTypes ActionType { get; }
        internal abstract Return ReturnException(MessagingException ex);
        internal abstract Return ProcessResponse(string Response);

        /// <summary>
        /// One lock for all Action subclasses, so only one response parse runs at a time across the
        /// process.
        /// </summary>
        protected static readonly object objLock = new object();



        public Action() : this(false) { }



        bool _testMode;

        public bool TestMode { get { return _testMode; } }

        protected string ResponseString = "";



        public Action(bool testMode)
        {
            _testMode = testMode;
        }



        /// <summary>
        /// change the case of all the nodes in the XmlNode and its child nodes to make comparisons easier
        /// </summary>
        private static NodeType ReformatNode<NodeType>(NodeType X) where NodeType : XmlNode
        {
            // The copy is created in the same owner document with its name lowercased; attributes
            // get lowercased names but keep their values.
            NodeType NewNode = (NodeType)X.OwnerDocument.CreateNode(X.NodeType, X.Name.ToLowerInvariant(), X.NamespaceURI);
            if (X.Attributes != null)
                foreach (XmlAttribute A in X.Attributes)
                {
                    XmlAttribute NewAttribute = X.OwnerDocument.CreateAttribute(A.Name.ToLowerInvariant(), X.NamespaceURI);
                    NewAttribute.Value = A.Value;
                    NewNode.Attributes.Append(NewAttribute);
                }


            // Elements with children are copied recursively, while a leaf keeps only its text.
            // This is how BODY or Title become body and title for the lookups in ProcessResponse.
            if (X.ChildNodes.Count > 0)
            {
                foreach (XmlNode N in X.ChildNodes)
                    NewNode.AppendChild(ReformatNode<XmlNode>(N).Clone());
            }
            else
                NewNode.InnerText = X.InnerText;
            return NewNode;
        }

        internal static T ProcessResponse<T>(string Response) where T: Return, new()
        {
            lock (objLock)
            {
                T RetVal = new T();
                try
                {
                    // Both early returns leave before the code switch below, so these results come
                    // back with no Exception set. A null Response throws here instead and ends up
                    // as InvalidResponseException in the catch.
                    if (Response.StartsWith("ERROR:"))
                    {
                        RetVal.ReturnValue = 10000;
                        RetVal.ReturnText = Response;
                        return RetVal;
                    }
                    if (String.IsNullOrEmpty(Response))
                    {
                        RetVal.ReturnValue = 10001;
                        RetVal.ReturnText = Response;
                        return RetVal;
                    }

                    string NewResponse = Response.Replace("&nbsp;", " ");
                    Response = "";
                    // first we try to convert it to a valid XML document...
                    string[] lines = NewResponse.Split('\n');
                    foreach (string line in lines)
                    {
                        // Meta lines are dropped entirely before parsing.
                        if (!line.Trim().StartsWith("<meta"))
                        {
                            string item = line;
                            // Each <br> becomes a line break, so the text after it ends up as a
                            // separate line of body text later.
                            item = item.Replace("<br>", Environment.NewLine);
                            // Lines starting with a tag are kept as they are. Other lines are
                            // treated as text: the five XML special characters are escaped and
                            // control characters, including a trailing '\r', are dropped. For
                            // example, a & b<c becomes a &amp; b&lt;c.
                            if (!item.Trim().StartsWith("<"))
                            {
                                string inItem = item;
                                item = "";
                                foreach (char c in inItem)
                                {
                                    if ("<>'&\"".Contains(c.ToString()))
                                    {
                                        switch (c)
                                        {
                                            case '&':
                                                item += "&amp;";
                                                break;
                                            case '<':
                                                item += "&lt;";
                                                break;
                                            case '>':
                                                item += "&gt;";
                                                break;
                                            case '\'':
                                                item += "&apos;";
                                                break;
                                            case '\"':
                                                item += "&quot;";
                                                break;
                                        }
                                    }
                                    else if (!Char.IsControl(c))
                                        item += c;
                                }
                            }
                            item = item.Trim(); // get rid of start and end spaces
                            Response += item + Environment.NewLine;
                        }
                    }

                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.LoadXml(Response);
                    XmlDocument lowerCaseDoc = new XmlDocument();
                    // Reparsed from the lowercased copy, so the lookups below can use lowercase
                    // names whatever case the gateway sent.
                    lowerCaseDoc.LoadXml(ReformatNode<XmlElement>(responseDoc.DocumentElement).OuterXml);
                    // despite our attempt to create valid XML, the actual body tag is still unparsed...
                    XmlNode body = lowerCaseDoc.GetElementsByTagName("body")[0];
                    XmlNode head = lowerCaseDoc.GetElementsByTagName("head")[0];
                    // A missing body, a missing head, or a head without a title throws
                    // NullReferenceException into the catch.
                    string bodytext = body.InnerText.Trim();
                    string headtext = head["title"].InnerText;
                    // can end with a carriage return and '.'... get rid of it
                    if (bodytext.EndsWith("\r\n."))
                    {
                        // Removes the three characters "\r\n." so the final dot is not taken as a
                        // data line.
                        bodytext = bodytext.Substring(0, bodytext.Length - 3);
                    }
                    string[] broken = bodytext.Split('\n');

                    if (broken.Length == 0)
                        throw new InvalidResponseException();

                    if (headtext.Contains("SMSMASTER"))
                    {
                        // A first line that is blank or starts with a space has no code to parse.
                        if (broken[0].Trim().Length == 0 || broken[0].IndexOf(' ') == 0)
                            throw new InvalidResponseException();
                        // check if this is a v2 response message
                        // The code runs to the first space, or is the whole line when it has none.
                        string retValText = broken[0].Split(' ')[0].Trim();
                        // A first line "150 Queued" gives ReturnValue 150 and ReturnText "Queued".
                        // A non-numeric first token makes int.Parse throw into the catch.
                        RetVal.ReturnValue = int.Parse(retValText);
                        RetVal.ReturnText = broken[0].Substring(retValText.Length).Trim();

                        if (broken.Length > 1)
                        {
                            // Every later line goes into ReturnData in order and untrimmed, blank
                            // lines included.
                            string[] parameters = new string[broken.Length - 1];
                            for (int i = 1; i < broken.Length; i++) parameters[i - 1] = broken[i];
                            RetVal.ReturnData.AddRange(parameters);
                        }
                    }
                    else
                    {
                        // Any other page gets code 0 and the title as text, and keeps only
                        // non-blank trimmed lines as data. Since 0 is not a listed case, the
                        // switch below still attaches InvalidResponseException.
                        RetVal.ReturnValue = 0;
                        RetVal.ReturnText = headtext;

                        if (broken.Length > 0)
                            foreach(string s in broken)
                                if (s.Trim().Length > 0)
                                    RetVal.ReturnData.Add(s.Trim());
                    }
                }
                catch (Exception ex)
                {
                    // After logging, execution continues to the switch, which can replace this
                    // exception depending on whatever ReturnValue was set before the failure.
                    Messaging.MessageController.Settings.Logger.WriteException(ex);
                    Messaging.MessageController.Settings.Logger.WriteLine(Diagnostics.LogEntryType.Extra, "Response that caused the exception:" + Environment.NewLine + Response);
                    RetVal.Exception = new InvalidResponseException();
                }

                // Only 100, 120 and 150 leave Exception as it was. Four codes map to specific
                // exceptions, and every other value, 0 included, gets InvalidResponseException.
                switch (RetVal.ReturnValue)
                {
                    case 100:
                    case 120:
                    case 150:
                        break;
                    case 400:
                        RetVal.Exception = new UnrecognizedErrorException(true);
                        break;
                    case 510:
                        RetVal.Exception = new InvalidUserPassException();
                        break;
                    case 520:
                        RetVal.Exception = new InsufficientDailyCreditException();
                        break;
                    case 540:
                        RetVal.Exception = new InsufficientCreditException();
                        break;
                    default:
                        RetVal.Exception = new InvalidResponseException();
                        break;
                }
                return RetVal;
            }
        }
    }
}
