using System;

namespace LorleDor.Diagnostics {
    public class NoLogger : Logger {

        #region Overridden Logger Methods
        /// <summary>
        /// Text is passed on only when its entry type is no more verbose than the current
        /// Logger.Verbosity.
        /// </summary>
        public override void WriteLine(LogEntryType Type, string Text)
        {
            //  Don't write anything if the Message Type
            //  is more verbose than our current logging
            //  level.
            if ((int)Logger.Verbosity < (int)Type)
                return;
            else
                RaiseWriteLog(Text);
            
        }

		/// <summary>
		/// Formatting runs only after the verbosity check, so filtered entries never pay for
		/// String.Format.
		/// </summary>
		public override void WriteLine(LogEntryType Type, string Format, params object[] args) {
			//  Don't write anything if the Message Type
			//  is more verbose than our current logging
			//  level.
			if ((int)Logger.Verbosity < (int)Type)
				return;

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
                // Rethrowing with "throw ex" resets the stack trace to this point.
                throw ex;
            }
		}

        /// <summary>
        /// Exceptions count as Error entries for the verbosity check.
        /// </summary>
        public override void WriteException(System.Exception ex) {
			if ((int)Logger.Verbosity < (int)LogEntryType.Error)
				return;
			else
                RaiseWriteLog(ex.ToString());
        }
        #endregion

        #region Overridden Public Properties

        /// Return our type as a non type.
        public override LogType Type {
            get { return LogType.None; }
        }

        /// No settings required for NoLogger.
        public override string Settings {
            get { return String.Empty; }
        }

        #endregion
    }
}
