namespace LorleDor.Diagnostics
{
	using System;
	using System.Diagnostics;
	using System.Reflection;

	/// <summary>
	/// Kind of sink a logger writes to, reported through each logger's Type property.
	/// </summary>
	public enum LogType
	{
        None,
		DebugWindow,
		TextFile,
		EventLog,
        Web
	}

	/// <summary>
	/// Numeric values line up with LogVerbosity, so a level is logged when verbosity is numerically
	/// at least the entry type.
	/// </summary>
	public enum LogEntryType
	{
        /// <summary>
        /// Log just errors (like exceptions)
        /// </summary>
		Error = 1,
        /// <summary>
        /// Informational - including all requests and everything about the transactions: account details, number etc
        /// </summary>
		Info,
        /// <summary>
        /// Extra - request strings.
        /// </summary>
		Extra
	}

	public enum LogVerbosity
	{
        None,
		/// <summary>
		/// Recommended settings for productoin.
		/// Just errors.
		/// </summary>
		Minimal,
		/// <summary>
		/// All errors and info.
		/// </summary>
		Medium,
		/// <summary>
		/// Everything, plus all request strings.
		/// </summary>
		Maximum
	}


	public delegate void LoggerEventHandler(object sender, LoggerEventArgs e);

	/// <summary>
	/// Summary description for mmLogger.
	/// </summary>
	public abstract class Logger
	{
		private static LogVerbosity _Verbosity;
		private static string _AssemblyName;
		private static string _AssemblyVersion;

		/// <summary>
		/// Reads names from the entry assembly; if there is none this throws and the type fails to
		/// initialize.
		/// </summary>
		static Logger()
		{
			Logger._AssemblyName = Assembly.GetEntryAssembly().GetName().Name;
			Logger._AssemblyVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
		}

		public event LoggerEventHandler WriteComplete;
		public event LoggerEventHandler WriteFail;

		internal Logger() : base() { }

		/// <summary>
		/// Writes the log line as type TraceListenerLevel.
		/// </summary>
		/// <param name="Type">The level of logging to log the message as.</param>
		/// <param name="Text">The text to log.</param>
		public abstract void WriteLine(LogEntryType Type, string Text);

		/// <summary>
		/// Writes the log line as type TraceListenerLevel.
		/// </summary>
		/// <param name="Type">The level of logging to log the message as.</param>
		/// <param name="Format">The text to log.</param>
		/// <param name="args">The args for the Text parameter.</param>
		public abstract void WriteLine(LogEntryType Type, string Format, params object[] args);

		/// <summary>
		/// Writes the log line as type Error.
		/// </summary>
		/// <param name="ex">The Exception to write to the log.</param>
		public abstract void WriteException(Exception ex);

		/// <summary>
		/// Loggers that keep no readable history return null.
		/// </summary>
		public virtual string GetLog()
		{
			return null;
		}

		internal virtual string GetLogs(int numberOfPastLogs)
		{
			return null;
		}


		/// <summary>
		/// Static, so changing it affects every logger at once.
		/// </summary>
		public static LogVerbosity Verbosity
		{
			get { return _Verbosity; }
			set { _Verbosity = value; }
		}

		protected static string ApplicationName
		{
			get { return _AssemblyName; }
		}

		/// <summary>
		/// Notifies listeners after a line has been written; nothing happens when no handler is
		/// attached.
		/// </summary>
		protected void RaiseWriteLog(string Text)
		{
			if (this.WriteComplete != null)
				this.WriteComplete(this, new LoggerEventArgs(Text));
		}
		
		protected void RaiseWriteLogFail(string Text)
		{
			if (WriteFail != null)
				WriteFail(this, new LoggerEventArgs(Text));
		}

		public abstract LogType Type { get; }

		public abstract string Settings { get; }


		/// <summary>
		/// Built fresh each call, so the time reflects when the stamp is written, not when the
		/// logger was created.
		/// </summary>
		protected static string CreationStamp
		{
			get
			{
				return String.Format("Message Gateway Library (v{0}) '{1}' logging began at {2:D}, {2:T}.",
					Logger._AssemblyVersion, Logger.ApplicationName, DateTime.Now);
			}
		}
	}
}
