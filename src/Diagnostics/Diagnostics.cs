/*
 * Logging base and an event log writer. CreateLogger picks a Logger by LogType. Each concrete
 * WriteLine writes to its target and then calls RaiseWriteLog. RaiseWriteLog keeps a rolling
 * in-memory history of lines, each prefixed with the static ApplicationName and a sortable
 * timestamp, which GetLog returns, and passes the message to subscribers of the static
 * MessageLogged event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using LorleDor.Messaging;

namespace LorleDor.Diagnostics
{
	public abstract class Logger
	{
		private static string _applicationName = string.Empty;
		private List<string> MemoryLog = new List<string>();
		private int memlogcapacity = 1000;

		public static LogVerbosity Verbosity = LogVerbosity.Minimal;
		public static string CreationStamp = string.Empty;

		protected Logger() { }

		public static event LoggerEventHandler MessageLogged;

		public abstract void WriteLine(LogEntryType Type, string Text);
		public abstract void WriteLine(LogEntryType Type, string Format, params object[] args);
		public abstract void WriteException(Exception ex);

		public abstract LogType Type { get; }
		public abstract string Settings { get; }

		public static string ApplicationName
		{
			get { return _applicationName; }
			set { _applicationName = value; }
		}

		protected void AddToMemoryLog(string message)
		{
			// When the list already holds more than memlogcapacity entries, the oldest is dropped
			// before the new one is added, so the list levels off at 1001 lines.
			if (MemoryLog.Count > memlogcapacity)
				MemoryLog.RemoveAt(0);
			MemoryLog.Add(string.Format("{0}\t{1:s}\t{2}", ApplicationName, DateTime.Now, message));
		}

		public virtual string GetLog()
		{
			return GetLogs(0);
		}

		/// <summary>
		/// Joins every kept entry, one per line, oldest first.
		/// </summary>
		internal virtual string GetLogs(int numberOfPastLogs)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string entry in MemoryLog)
				sb.AppendLine(entry);
			return sb.ToString();
		}

		public static Logger CreateLogger(LogType Type, string Settings)
		{
			switch (Type)
			{
				case LogType.None:
					return new NoLogger();
				case LogType.DebugWindow:
					return new DebugLogger();
				case LogType.TextFile:
					return new TextLogger(Settings);
				case LogType.EventLog:
					return new EventLogger(Settings);
				case LogType.Web:
					return new WebLogger(Settings);
				// Unknown types fall back to a NoLogger rather than failing.
				default:
					return new NoLogger();
			}
		}

		internal void RaiseWriteLog(string message)
		{
			AddToMemoryLog(message);
			// The memory log is still filled when events are disabled.
			if (MessageController.DisableEvents)
				return;

			LoggerEventHandler handler = MessageLogged;
			if (handler != null)
			{
				object[] args = new object[] { this, new LoggerEventArgs(message) };
				// Each subscriber is handled on its own. A target that implements
				// ISynchronizeInvoke and is called off its own thread, such as a Windows Forms
				// control, gets an asynchronous BeginInvoke on its thread. All other targets are
				// called synchronously on the logging thread.
				foreach (Delegate target in handler.GetInvocationList())
				{
					ISynchronizeInvoke sync = target.Target as ISynchronizeInvoke;
					if (sync != null && sync.InvokeRequired)
						sync.BeginInvoke(target, args);
					else
						target.DynamicInvoke(args);
				}
			}
		}
	}

	public class EventLogger : Logger
	{
		private string _Source = "";

		internal EventLogger() { }

		/// <summary>
		/// Registers Source under the Application log if it is missing. Any failure, such as
		/// lacking rights, becomes an ArgumentException and leaves _Source unset.
		/// </summary>
		public EventLogger(string Source)
		{
			try
			{
				if (!EventLog.SourceExists(Source))
					EventLog.CreateEventSource(Source, "Application");
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Invalid Source Name, or Permission Denied", ex);
			}
			_Source = Source;
		}

		public override void WriteLine(LogEntryType Type, string Text)
		{
			if (!string.IsNullOrEmpty(_Source))
				EventLog.WriteEntry(_Source, Text, Type == LogEntryType.Error ? EventLogEntryType.Error : EventLogEntryType.Information);
			RaiseWriteLog(Text);
		}

		public override void WriteLine(LogEntryType Type, string Format, params object[] args)
		{
			string text = "";
			try
			{
				text = string.Format(Format, args);
				WriteLine(Type, text);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public override void WriteException(Exception ex)
		{
			WriteLine(LogEntryType.Error, ex.ToString());
		}

		public override LogType Type
		{
			get { return LogType.EventLog; }
		}

		public override string Settings
		{
			get { return _Source; }
		}
	}

}
