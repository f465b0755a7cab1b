namespace LorleDor.Diagnostics
{
    using System;

    /// <summary>
    /// Summary description for LoggerEventArgs.
    /// </summary>
    public class LoggerEventArgs : EventArgs
    {
        private string _text;

        public LoggerEventArgs(string Text)
            : base()
        {
            this._text = Text;
        }

        public string Text { get { return this._text; } }
    }
}
