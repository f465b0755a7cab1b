/*
 * Base of the gateway reply objects. It holds a numeric code and text marked as the Code and
 * Message attributes, a list of strings, an account and an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LorleDor.Common;
using LorleDor.Exceptions;

namespace LorleDor.Gateway
{
	/// <summary>
	/// The root element is named LorleDor with no namespace. Action.ProcessResponse checks the same
	/// name before deserializing.
	/// </summary>
	[XmlRoot("LorleDor", Namespace="")]
	class Return
	{
		int _returnValue;
		string _returnText;
		List<string> _returnData;
		Account _account;
		MessagingException _exception;

		[XmlAttribute("Code")]
		internal int ReturnValue
		{
			set { _returnValue = value; }
			get { return _returnValue; }
		}
		[XmlAttribute("Message")]
		internal string ReturnText
		{
			set { _returnText = value; }
			get { return _returnText; }
		}

		/// <summary>
		/// Created on first read, so callers never get null; with no setter, callers add to the
		/// list instead of replacing it.
		/// </summary>
		internal List<string> ReturnData
		{
			get 
			{
				if (_returnData == null)
				{
					_returnData = new List<string>();
				}
				return _returnData; 
			}
		}
		internal Account AccountUsed
		{
			get { return _account; }
			set { _account = value; }
		}

		/// <summary>
		/// XmlIgnore keeps the serializer from reading or writing the exception, so it can only be
		/// set in code.
		/// </summary>
		[XmlIgnore()]
		internal MessagingException Exception
		{
			get { return _exception; }
			set { _exception = value; }
		}
	}
}
