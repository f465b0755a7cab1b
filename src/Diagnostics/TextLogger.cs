/*
 * Writes log lines to a text file and rotates the file by size. Each write first runs CycleLogs,
 * then appends one tab-separated line under a lock that all instances share, and raises the base
 * write event. When the file grows past 500000 bytes, older numbered copies shift up, the file
 * becomes copy 1, and a new file starts with a creation stamp. GetLogs reads the copies back
 * oldest first and ends with the current file.
 */
namespace LorleDor.Diagnostics
{
	using System;
	using System.IO;


	public class TextLogger: Logger
	{
		//NOTE: This presents a problem for static logs that are passed to two or more static objects.
		/// <summary>
		/// Shared by every instance, so all text loggers in the process serialize file access
		/// through one lock.
		/// </summary>
		private static readonly object SyncRoot = new object();
		
		private FileInfo _Log;

		internal TextLogger()

			: base() { }

		public TextLogger(string FileName)
		{
			// A bare file name has no directory part, so nothing is created for it; if creating
			// the directory fails, the error comes back as an ArgumentException.
			string dirName = Path.GetDirectoryName(FileName);
			if(!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName))
            {
                try
                {
				    Directory.CreateDirectory(dirName);
                }
                catch(Exception e)
                {
                    throw new ArgumentException("Could Not Create Directory.", e);
                }
			}
			_Log = new FileInfo(FileName);

			// The stamp is written before the size check, so an existing oversized file gets the
			// stamp first and is rotated after that.
			WriteLogCreationStamp();

			//check for log size
			CycleLogs();
		}


		private string AppData()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		}

		public override void WriteLine(LogEntryType Type, string Text)
		{
			// A line is written only when Verbosity is at least the entry type. With Minimal (1)
			// only Error (1) passes; Info (2) needs Medium and Extra (3) needs Maximum.
			if ((int)Logger.Verbosity < (int)Type) return;

			WriteToFile(Text);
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

			string Text = "";
			try
			{
				Text = string.Format(Format, args);
				WriteToFile(Text);
				this.RaiseWriteLog(Text);
			}
			catch (Exception e)
			{
				throw e;
			}
		}


		public override string GetLog()
		{
			lock (SyncRoot)
			{
				_Log.Refresh();
				using (StreamReader sr = _Log.OpenText())
				{
					return sr.ReadToEnd();
				}
			}
		}

		internal override string GetLogs(int numberOfPastLogs)
		{
			lock (SyncRoot)
			{
				_Log.Refresh();
				string DirName = _Log.DirectoryName;
				string Ext = Path.GetExtension(_Log.FullName);
				string LogName = Path.Combine(DirName, Path.GetFileNameWithoutExtension(_Log.FullName));
				// At most nine numbered copies are read, the same as CycleLogs keeps.
				if (numberOfPastLogs > 9)
					numberOfPastLogs = 9;
				string Results = String.Empty;

				// Counting down puts the oldest copy first. For app.log and 3 it reads app3.log,
				// app2.log, app1.log and then app.log, and skips any file that is missing.
				for (int i = numberOfPastLogs; i > 0; i--)
				{
					string logfile = LogName + i + Ext;
					if (File.Exists(logfile))
					{
						FileInfo f1 = new FileInfo(logfile);
						using (StreamReader sr = f1.OpenText())
						{
							Results += sr.ReadToEnd();
						}
					}
				}

				using (StreamReader sr = _Log.OpenText())
				{
					Results += sr.ReadToEnd();
					return Results;
				}
			}
		}

		private void WriteToFile(string Text)
		{
			// Tab-separated fields: application name, timestamp in sortable "s" format, managed
			// thread id, then the text.
			string message = string.Format("{0}\t{1:s}\t{2}\t{3}",
				Logger.ApplicationName, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, Text);
			WriteToFileFormatted(message);
		}

		private void WriteToFileFormatted(string Text)
		{
			// Rotation runs before this method takes the lock; CycleLogs takes the lock itself.
			CycleLogs();
			lock (SyncRoot)
			{
				using (StreamWriter sw = _Log.AppendText())
				{
					sw.WriteLine(Text);
				}
			}
		}

		private void CycleLogs()
		{
			bool newLog = false;

			try
			{
				lock (SyncRoot)
				{
					// FileInfo caches Exists and Length, so Refresh reads the current size first.
					_Log.Refresh();
					if (_Log.Exists && _Log.Length > 500000)
					{
						string DirName = _Log.DirectoryName;
						string Ext = Path.GetExtension(_Log.FullName);
						string LogName = Path.Combine(DirName, Path.GetFileNameWithoutExtension(this._Log.FullName));
						// Going downward moves each copy before the next lower one overwrites it.
						// Copy 8 replaces 9, then 7 replaces 8, and so on down to 1 replacing 2,
						// so the old copy 9 is lost.
						for (int i = 8; i > 0; i--)
						{
							string logfile = LogName + i + Ext;
							if (File.Exists(logfile))
							{
								string oldlogfile = LogName + (i + 1) + Ext;
								if (File.Exists(oldlogfile))
									File.Delete(oldlogfile);

								File.Copy(logfile, oldlogfile);
							}
						}
						string Log1 = LogName + 1 + Ext;
						if (File.Exists(Log1))
							File.Delete(Log1);

						File.Copy(_Log.FullName, Log1);

						// Deleting the current file lets the next append create it again.
						File.Delete(_Log.FullName);
						newLog = true;
					}
				}
			}
			catch (Exception e)
			{
				throw new ArgumentException(string.Format("File {0} is not in a writeable location, or is locked.", this._Log.FullName), e);
			}
			// The new file's stamp is written after the lock is released.
			if (newLog)
				WriteLogCreationStamp();
		}

		private void WriteLogCreationStamp()
		{
			// Type here is this logger's LogType, TextFile (2), so the stamp is written only at
			// Medium or Maximum verbosity.
			if ((int)Logger.Verbosity < (int)Type) return;
			try
			{
				lock (SyncRoot)
				{ // watch out - WriteToFile also does locking!
					using (StreamWriter sw = this._Log.AppendText())
					{
						sw.WriteLine(CreationStamp);
						sw.WriteLine();
						sw.WriteLine();
					}
				}
			}
			catch (Exception e)
			{
				throw new ArgumentException(string.Format("File {0} is not in a writeable location, or is locked.", this._Log.FullName), e);
			}
		}

		public override void WriteException(Exception ex)
		{
			this.WriteLine(LogEntryType.Error, ex.ToString());
		}

		public override LogType Type
		{
			get { return LogType.TextFile; }
		}

		public override string Settings
		{
			get { return this._Log.FullName; }
		}

	}
}
