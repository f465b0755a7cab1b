/*
 * Defines the messaging error types. Each concrete exception fixes one ExceptionCodes value and a
 * default message for when none is supplied. The abstract base stores that code in the inherited
 * HResult, which Code reads back, and also carries an ActionTypes value and an internal Cancel
 * flag. Login, invalid user or password, credit, connectivity, server, library, check-reply and
 * unrecognised errors set Cancel to true in every constructor, and the rest leave it false.
 * UnrecognizedErrorException also records a Posted flag given by whoever creates it.
 */
using System;
using LorleDor.Common;
using LorleDor.Gateway;

namespace LorleDor.Exceptions
{
	public abstract class MessagingException : ApplicationException 
	{
		/// <summary>
		/// Starts false; the subclasses below that set it do so in their constructors, so an
		/// instance's value is fixed at creation unless assembly code changes it later.
		/// </summary>
		private bool _cancel = false;
		/// <summary>
		/// Keeps the enum default unless the three-argument constructor or the ActionType setter
		/// assigns it.
		/// </summary>
		private ActionTypes _actionType;

		/// <summary>
		/// Casting the code to int and storing it in HResult lets Code recover it without a
		/// separate field; ActionType keeps its default here.
		/// </summary>
		public MessagingException(String Message,  ExceptionCodes Code): base(Message)
		{
			HResult = (int)Code;
		}

		public MessagingException(String Message,  ActionTypes action, ExceptionCodes Code): base(Message)
		{
			HResult = (int)Code;
			this._actionType = action;
		}

		/// <summary>
		/// Reads HResult back as the enum, so any later change to HResult also changes the code
		/// reported here.
		/// </summary>
		public ExceptionCodes Code
		{
			get { return (ExceptionCodes)HResult; }
		}

		/// <summary>
		/// Internal, so only code in this assembly can read or change it; public callers cannot see
		/// it.
		/// </summary>
		internal bool Cancel
		{ 
			set { _cancel = value; }
			get { return _cancel; }
		}
		/// <summary>
		/// Public setter, so the action can be attached after construction, which
		/// UnrecognizedErrorException does in its constructors.
		/// </summary>
		public ActionTypes ActionType
		{
			set { _actionType = value; }
			get { return _actionType; }
		}

	}

	/// <summary>
	/// Like the phone number, empty message, too long, password, sender name, message ID, reply
	/// file, batch, invalid response and timeout errors, this one leaves Cancel false.
	/// </summary>
	public class MessagingServerNotFoundException : MessagingException
	{
		public MessagingServerNotFoundException() : base("The list of messaging servers is invalid", ExceptionCodes.MessagingServerNotFound)
		{
		}
		public MessagingServerNotFoundException(string Message) : base(Message, ExceptionCodes.MessagingServerNotFound)
		{
		}
	}

	/// <summary>
	/// Sets Cancel in both constructors, so it is true whichever message is used.
	/// </summary>
	public class LoginErrorException : MessagingException
	{
		public LoginErrorException() : base("A blank Username or Password was supplied", ExceptionCodes.LoginError)
		{
			Cancel = true;
		}
		public LoginErrorException(string Message) : base(Message, ExceptionCodes.LoginError)
		{
			Cancel = true;
		}
	}

	public class PhoneNumberErrorException : MessagingException
	{
		public PhoneNumberErrorException() : base("Invalid phone number supplied", ExceptionCodes.PhoneNumberError)
		{
		}
		public PhoneNumberErrorException(string Message) : base(Message, ExceptionCodes.PhoneNumberError)
		{
		}
	}

	public class EmptyMessageException : MessagingException
	{
		public EmptyMessageException() : base("Empty message text. Cannot send a message that does not contain any text.", ExceptionCodes.EmptyMessage)
		{
		}
		public EmptyMessageException(string Message) : base(Message, ExceptionCodes.EmptyMessage)
		{
		}
	}

	public class MessageTooLongException : MessagingException
	{
		public MessageTooLongException() : base("Message provided is too long", ExceptionCodes.MessageTooLong)
		{
		}
		public MessageTooLongException(string Message) : base(Message, ExceptionCodes.MessageTooLong)
		{
		}
	}
	public class NoNewPasswordException : MessagingException
	{
		public NoNewPasswordException() : base("The new password is invalid. Please use at least 6 alphanumeric characters.", ExceptionCodes.NoNewPassword)
		{
		}
		public NoNewPasswordException(string Message) : base(Message, ExceptionCodes.NoNewPassword)
		{
		}
	}
	public class NoSenderNameException : MessagingException
	{
		public NoSenderNameException() : base("No sender name supplied", ExceptionCodes.NoSenderName)
		{
		}
		public NoSenderNameException(string Message) : base(Message, ExceptionCodes.NoSenderName)
		{
		}
	}
	/// <summary>
	/// Builds its message from the given ID and the Message class range limits, so an ID of 0
	/// yields text naming 0 and both limits; the string overload skips this formatting.
	/// </summary>
	public class InvalidMessageIdException : MessagingException
	{
		public InvalidMessageIdException(int id) : base(string.Format("InvalidMessageId - An ID of {0} was specified but IDs must be between {1} and {2}.", id, Common.Message.MessageIDMinimum, Common.Message.MessageIDMaximum), ExceptionCodes.InvalidMessageId)
		{
		}
		public InvalidMessageIdException(string Message) : base(Message, ExceptionCodes.InvalidMessageId)
		{
		}
	}
	public class NoReplyFileException : MessagingException
	{
		public NoReplyFileException() : base("No reply filename supplied", ExceptionCodes.NoReplyFile)
		{
		}
		public NoReplyFileException(string Message) : base(Message, ExceptionCodes.NoReplyFile)
		{
		}
	}

	public class BatchFullException : MessagingException
	{
		public BatchFullException() : base("The messages batch is already full", ExceptionCodes.BatchFull)
		{
		}
		public BatchFullException(string Message) : base(Message, ExceptionCodes.BatchFull)
		{
		}
	}
	public class CheckReplyDeniedException : MessagingException
	{
		public CheckReplyDeniedException() : base("Check reply denied, please wait before calling CheckReply method again", ExceptionCodes.CheckReplyDenied)
		{
			Cancel = true;
		}
		public CheckReplyDeniedException(string Message) : base(Message, ExceptionCodes.CheckReplyDenied)
		{
			Cancel = true;
		}
	}
	public class LibraryNotFoundException : MessagingException
	{
		public LibraryNotFoundException() : base("Required library is either not found or not properly registered", ExceptionCodes.LibraryNotFound)
		{
			Cancel = true;
		}
		public LibraryNotFoundException(string Message) : base(Message, ExceptionCodes.LibraryNotFound)
		{
			Cancel = true;
		}
	}
	public class InternetErrorException : MessagingException
	{
		public InternetErrorException() : base("Failed to send through the internet, please check the internet connection", ExceptionCodes.InternetError)
		{
			Cancel = true;
		}
		public InternetErrorException(string Message) : base(Message, ExceptionCodes.InternetError)
		{
			Cancel = true;
		}
	}

	/// <summary>
	/// Action.ProcessResponse throws this for any response it cannot read, including one whose root
	/// is not named LorleDor. It leaves Cancel false.
	/// </summary>
	public class InvalidResponseException : MessagingException
	{
		public InvalidResponseException() : base("Invalid response received, please check your firewall/proxy setting", ExceptionCodes.InvalidResponse)
		{
		}
		public InvalidResponseException(string Message) : base(Message, ExceptionCodes.InvalidResponse)
		{
		}
	}
	public class SendTimeOutException : MessagingException
	{
		public SendTimeOutException() : base("Timed out while trying to send", ExceptionCodes.SendTimeOut)
		{
		}
		public SendTimeOutException(string Message) : base(Message, ExceptionCodes.SendTimeOut)
		{
		}
	}
	public class ServerDownException : MessagingException
	{
		public ServerDownException() : base("All lorledor servers are currently down, please call lorledor to let us know", ExceptionCodes.ServerDown)
		{
			Cancel = true;
		}
		public ServerDownException(string Message) : base(Message, ExceptionCodes.ServerDown)
		{
			Cancel = true;
		}
	}
	public class NoInternetException : MessagingException
	{
		public NoInternetException() : base("No internet connection is present", ExceptionCodes.NoInternet)
		{
			Cancel = true;
		}
		public NoInternetException(string Message) : base(Message, ExceptionCodes.NoInternet)
		{
			Cancel = true;
		}
	}

	public class InvalidUserPassException : MessagingException
	{
		public InvalidUserPassException() : base("An invalid Username or Password was supplied", ExceptionCodes.InvalidUserPass)
		{
			Cancel = true;
		}
		public InvalidUserPassException(string Message) : base(Message, ExceptionCodes.InvalidUserPass)
		{
			Cancel = true;
		}
	}
	public class InsufficientDailyCreditException : MessagingException
	{
		public InsufficientDailyCreditException() : base("Insufficient daily credit limit to send the last messages batch", ExceptionCodes.InsufficientDailyCredit)
		{
			Cancel = true;
		}
		public InsufficientDailyCreditException(string Message) : base(Message, ExceptionCodes.InsufficientDailyCredit)
		{
			Cancel = true;
		}
	}
	public class InsufficientCreditException : MessagingException
	{
		public InsufficientCreditException() : base("Insufficient credit to send the last messages batch", ExceptionCodes.InsufficientCredit)
		{
			Cancel = true;
		}
		public InsufficientCreditException(string Message) : base(Message, ExceptionCodes.InsufficientCredit)
		{
			Cancel = true;
		}
	}

	/// <summary>
	/// Every constructor sets Cancel to true; the two with an action assign it through the
	/// ActionType setter after the base constructor has run.
	/// </summary>
	public class UnrecognizedErrorException : MessagingException
	{
		/// <summary>
		/// Holds whatever the caller passed; this class only stores it and exposes it through
		/// Posted.
		/// </summary>
		private bool _posted;
		public UnrecognizedErrorException(bool posted) : base("There was an unrecognised error", ExceptionCodes.UnrecognizedError)
		{
			Cancel = true;
			this._posted = posted;
		}
		public UnrecognizedErrorException(bool posted, ActionTypes action) : base("There was an unrecognised error", ExceptionCodes.UnrecognizedError)
		{
			Cancel = true;
			this._posted = posted;
			ActionType = action;
		}
		public UnrecognizedErrorException(bool posted, ActionTypes action, string Message) : base(Message, ExceptionCodes.UnrecognizedError)
		{
			Cancel = true;
			this._posted = posted;
			ActionType = action;
		}
		public bool Posted
		{
			get { return _posted; }
			set { _posted = value; }
		}
	}
}
