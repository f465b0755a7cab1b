using System;

namespace LorleDor.Diagnostics {
    /// <summary>
    /// This is the debug Logger class.
    /// </summary>
    public class DebugLogger : Logger {
        internal DebugLogger() { }
        #region Overridden Logger Methods
        /// <summary>
        /// Every entry is passed on whatever its type; this logger has no verbosity filter.
        /// </summary>
        public override void WriteLine(LogEntryType Type, string Text) {
            RaiseWriteLog(Text);
        }

		/// <summary>
		/// A format string that does not match args makes String.Format throw FormatException,
		/// which is passed to the caller.
		/// </summary>
		public override void WriteLine(LogEntryType Type, string Format, params object[] args) {
            string sText = "";

            try {
                // Attempt to format our text given the inputted string and arguments.
                sText = System.String.Format(Format, args);

                // Pass the formatted text to the RaiseWriteLog (as all Loggers are meant
                // to do).
                RaiseWriteLog(sText);
            }

            // Catch any exceptions (possibly incorrect usage of the args array)
            // and throw it further up.
            catch (System.Exception ex) {
                throw ex;
            }
		}

        /// <summary>
        /// Sends the full exception text, including the stack trace, through the same path as any
        /// other line.
        /// </summary>
        public override void WriteException(System.Exception ex) {
            WriteLine(LogEntryType.Error, ex.ToString());
        }
        #endregion

        #region Overridden Public Properties

        /// Return our log type.
        public override LogType Type {
            get { return LogType.DebugWindow; }
        }

        /// No settings required for DebugLogger.
        public override string Settings {
            get { return String.Empty; }
        }

        #endregion
    }
}
