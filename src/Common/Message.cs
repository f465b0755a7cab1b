/*
 * Abstract serializable base for messages that holds an integer message ID, which starts at -1 and
 * is range-checked on every assignment.
 */
using System;
using System.ComponentModel;

using LorleDor.Exceptions;

namespace LorleDor.Common {
    /// <summary>
    /// Base message.
    /// </summary>
	[Serializable]
	public abstract class Message {
		private const int _messageid_default = -1;
		public static readonly int MessageIDMinimum = 0;
		public static readonly int MessageIDMaximum = Int32.MaxValue;
		
        /// <summary>
        /// Unique identifier for the messagecontroller instance.
        /// </summary>
		[DefaultValue(_messageid_default)]
		public int MessageID {
			get { return _messageid; }
			set {
				// Accepts -1 through Int32.MaxValue, so -2 throws InvalidMessageIdException.
				// Assigning -1 restores the default, which EmailMessage.AddToXML treats as no ID
				// to write.
				if (value < _messageid_default || value > MessageIDMaximum)
					throw new InvalidMessageIdException(value);
				else _messageid = value;
			}
		}
		private int _messageid = _messageid_default;

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Message() { }
	}
}
