using System;
using System.Xml.Serialization;

namespace LorleDor.Common
{
	/// <summary>
	/// Base for all incoming messages.
	/// </summary>
	[Serializable]
	public abstract class MessageIn : Message {

		private string _phoneNumber = "";

		/// <summary>
		/// From phone number.
		/// </summary>
		public string PhoneNumber {
			get { return _phoneNumber; }
			set { _phoneNumber = value; }
		}

		public abstract string MessageText { get; set; }

		/// <summary>
		/// Not serialised directly; Age carries the time in XML instead.
		/// </summary>
		private DateTime _Received;
		/// <summary>
		/// Time when the gateway received the message.
		/// </summary>
		[XmlIgnore]
		public DateTime Received {
			get { return _Received; }
			set { _Received = value; }
		}

		/// <summary>
		/// Placeholder for Received. Calculates age of message (in seconds).
		/// </summary>
		[XmlAttribute]
		public int Age {
			// Uses local time, so Received is treated as local here despite any UTC source.
			get { return (int)DateTime.Now.Subtract(_Received).TotalSeconds; }
			// Sets Received to now minus the age; for example an age of 90 gives a time 90 seconds
			// ago.
			set { _Received = DateTime.Now.AddSeconds(-value); }
		}
	}
}
