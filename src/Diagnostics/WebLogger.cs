namespace LorleDor.Diagnostics
{
	using System;
	using System.Net;
	using System.Text;
	using LorleDor.Messaging;

	/// <summary>
	/// Logger of type Web: POSTs each line as UTF-8 text to a URL, through the settings' proxy
	/// when it is in use.
	/// </summary>
	public class WebLogger:Logger
	{
		private string _URL = "";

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
		public WebLogger(string URL) { _URL = URL; }


		/// <summary>
		/// Writes the log line as the given LogEntryType.
		/// </summary>
		/// <param name="Type">The level of logging to log the message as.</param>
		/// <param name="Text">The text to log.</param>
		public override void WriteLine(LogEntryType Type, string Text)
		{
			if ((int)Logger.Verbosity < (int)Type) return;

			// Laid out as a text log line: application name, sortable timestamp, managed thread id
			// and text, separated by tabs. A failed post is passed to the caller.
			using (WebClient client = new WebClient())
			{
				ProxyDetails proxy = MessageController.Settings.Proxy;
				if (proxy.UseProxy)
					client.Proxy = proxy.GetProxy();
				client.Encoding = Encoding.UTF8;
				client.Headers[HttpRequestHeader.ContentType] = "text/plain; charset=utf-8";
				client.UploadString(_URL, string.Format("{0}\t{1:s}\t{2}\t{3}",
					Logger.ApplicationName, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, Text));
			}
			this.RaiseWriteLog(Text);
		}

		/// <summary>
		/// Writes the log line as the given LogEntryType.
		/// </summary>
		/// <param name="Type">The level of logging to log the message as.</param>
		/// <param name="Format">The format of the text to log.</param>
		/// <param name="args">The args for the Format parameter.</param>
		public override void WriteLine(LogEntryType Type, string Format, params object[] args)
		{
			if ((int)Logger.Verbosity < (int)Type) return;

			this.WriteLine(Type, string.Format(Format, args));
		}




		/// <summary>
		/// Routes through WriteLine at Error level.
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
		/// The URL, so a saved logger can be created again.
		/// </summary>
		public override string Settings
		{
			get { return _URL; }
		}

	}
}
