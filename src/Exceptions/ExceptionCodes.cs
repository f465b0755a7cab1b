namespace LorleDor.Exceptions
{
	using System;

	/// <summary>
	/// Enumeration of LorleDor ExceptionCodes
	/// </summary>
	public enum ExceptionCodes
	{
		//Local API exceptions
		/// <summary>
		/// The specified messaging service no longer exists
		/// </summary>
		MessagingServerNotFound = 1000,

		/// <summary>
		/// Specified user account not found
		/// </summary>
		LoginError = 1001,

		/// <summary>
		/// Phone number is not a valid Australian mobile number
		/// </summary>
		PhoneNumberError = 1002,

		/// <summary>
		/// The message is empty
		/// </summary>
		EmptyMessage = 1003,

		/// <summary>
		/// The message exceeds the character limit
		/// </summary>
		MessageTooLong = 1004,

		/// <summary>
		/// You cannot change your password without specifying a new one
		/// </summary>
		NoNewPassword = 1006,

		/// <summary>
		/// No senders name has been specified in the account settings
		/// </summary>
		NoSenderName = 1007,

		/// <summary>
		/// The specified Message Id is invalid
		/// </summary>
		InvalidMessageId = 1008,

		/// <summary>
		/// Checking for replies requires a valid file to append to
		/// </summary>
		NoReplyFile = 1009,

		/// <summary>
		/// The message queue is full
		/// </summary>
		BatchFull = 1010,

		/// <summary>
		/// You cannot check replies at this time as you just checked replies a short time ago.
		/// </summary>
		CheckReplyDenied = 1011,


		// Connection exceptions
		/// <summary>
		/// A required library file could not be found
		/// </summary>
		LibraryNotFound = 2000,

		/// <summary>
		/// A general internet error has occoured
		/// </summary>
		InternetError = 2001,

		/// <summary>
		/// The messaging service returned a response that was unrecognised by this library
		/// </summary>
		InvalidResponse = 2002,

		/// <summary>
		/// The messaging service did not answer within the time period specified
		/// </summary>
		SendTimeOut = 2003,

		/// <summary>
		/// The messaging service has not returned a response
		/// </summary>
		ServerDown = 2004,

		/// <summary>
		/// There is no internet available
		/// </summary>
		NoInternet = 2005,

		//Connection Login Exception
		/// <summary>
		/// Username or password is incorrect
		/// </summary>
		InvalidUserPass = 3000,

		/// <summary>
		/// Daily limit of messages has been reached
		/// </summary>
		InsufficientDailyCredit = 3001,

		/// <summary>
		/// Not enough messages on the specified account for the action to be completed
		/// </summary>
		InsufficientCredit = 3002,

		/// <summary>
		/// Unrecognised error
		/// </summary>
		UnrecognizedError = 9999
	}

}
