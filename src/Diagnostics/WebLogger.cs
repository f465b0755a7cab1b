namespace LorleDor.Diagnostics
{
	using System;

	/// <summary>
	/// Logger of type Web; only exception logging and the fixed type and settings are implemented
	/// here.
	/// </summary>
	public class WebLogger:Logger
	{
		/// <summary>
		/// Parameterless constructor kept internal so only this assembly can create one without a
		/// URL.
		/// </summary>
		internal WebLogger()

			: base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="WebLogger"/> class.
		/// </summary>
		/// <param name="URL">The URL.</param>
		public WebLogger(string URL) { throw new Exception("The method or operation is not implemented."); }


		/// <summary>
		/// Writes the log line as type TraceListenerLevel.
		/// </summary>
		/// <param name="type">The level of logging to log the message as.</param>
		/// <param name="text">The text to log.</param>
		public override void WriteLine(LogEntryType Type, string Text)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Writes the log line as type TraceListenerLevel.
		/// </summary>
		/// <param name="type">The level of logging to log the message as.</param>
		/// <param name="text">The text to log.</param>
		/// <param name="args">The args for the Text parameter.</param>
		public override void WriteLine(LogEntryType Type, string Format, params object[] args)
		{
			throw new Exception("The method or operation is not implemented.");
		}




		/// <summary>
		/// Routes through WriteLine at Error level, so it throws the same way WriteLine does.
		/// </summary>
		public override void WriteException(Exception ex)
		{
			this.WriteLine(LogEntryType.Error, ex.ToString());
		}


		public override LogType Type
		{
			get { return LogType.Web; }
		}

		/// <summary>
		/// No settings to report, so an empty string is returned.
		/// </summary>
		public override string Settings
		{
			get { return ""; }
		}

	}
}
