using System;

namespace LorleDor.Events {
    /// Class used for returning the data from the ErrorThrown Handler.
	public class ErrorThrownEventArgs : EventArgs
	{
		/// <summary>
		/// Holds whatever exception was raised; it is not limited to MessagingException.
		/// </summary>
		private System.Exception _ex;

        /// Constructor.
		public ErrorThrownEventArgs(System.Exception ex)
		{
			_ex = ex;
		}

        /// Exception passed when the error is thrown from the SendMessages Complete handler.
		public System.Exception Ex 
		{
			get { return _ex; }
			internal set { _ex = value; }
		}                					
	}
}
