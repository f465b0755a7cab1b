namespace LorleDor.Diagnostics
{
	using System;
	using System.Diagnostics;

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
}
