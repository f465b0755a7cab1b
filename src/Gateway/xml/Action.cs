/*
 * Base for gateway commands. Each subclass supplies its command name and action type, builds its
 * POST body with GetPost, and turns the reply into a Return through ProcessResponse.
 * ProcessResponse loads the reply into this instance's xmlDoc, rejects any root not named
 * LorleDor, and then deserializes it with an XmlSerializer for Return plus the subclass's
 * ExtraTypes(false). That serializer is built once per concrete action type and reused. Any
 * failure is logged and surfaces as InvalidResponseException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LorleDor.Gateway.xml
{
	abstract class Action : IAction
	{
		protected XmlDocument xmlDoc = new XmlDocument();
		// A serializer built with extra types is not cached by the framework, so one is kept per
		// action type.
		private static readonly Dictionary<Type, XmlSerializer> Serializers = new Dictionary<Type, XmlSerializer>();
		private int _returnValue;
		private string _returnText;
		internal abstract string GetPost(Account account);

		[XmlIgnore]
		public abstract ActionTypes ActionType { get; }

		[XmlAttribute("Command")]
		public abstract string CommandName { get; set; }

		[XmlIgnore]
		public bool TestMode
		{
			get { return false; }
		}

		/// <summary>
		/// By default the only extra type is the concrete action class; subclasses override this to
		/// add their reply type when forPost is false.
		/// </summary>
		internal virtual Type[] ExtraTypes(bool forPost)
		{
			return new System.Type[] { this.GetType() };
		}

		internal virtual void AddCustomXML(ref XmlDocument doc)
		{
		}

		[XmlIgnore]
		internal int ReturnValue
		{
			set { _returnValue = value; }
			get { return _returnValue; }
		}
		[XmlIgnore]
		internal string ReturnText
		{
			set { _returnText = value; }
			get { return _returnText; }
		}
		internal virtual Return ProcessResponse(string Response)
		{
			Return returnClass;

			try
			{
				this.xmlDoc.LoadXml(Response);
				if (xmlDoc.DocumentElement.Name != "LorleDor")
				{
					throw new LorleDor.Exceptions.InvalidResponseException();
				}
				XmlSerializer serializer;
				// The lock guards the static dictionary shared by every instance; the first call
				// for a given type builds and stores its serializer, and later calls reuse it.
				lock (Serializers)
					if (!Serializers.TryGetValue(GetType(), out serializer))
						Serializers[GetType()] = serializer = new XmlSerializer(typeof(Return), ExtraTypes(false));
				StringReader sr = new StringReader(Response);
				returnClass = (Return)serializer.Deserialize(sr);
				return returnClass;
			}
			catch(Exception ex)
			{
				Messaging.MessageController.Settings.Logger.WriteException(ex);
				// Every failure, including the root-name check above, is logged and replaced by a
				// new InvalidResponseException, so callers never see the original exception type
				// or message.
				throw new LorleDor.Exceptions.InvalidResponseException();
			}
		}
	}
}
