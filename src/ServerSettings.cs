/*
 * Holds the client's sending, server and logging options as designer-friendly properties. The
 * setters clamp values, log changes and push the timeout, secure and test flags into each Server.
 * The settings persist either to a registry key or to an XML file. The message ID counter also
 * lives here: AssignNextMessageID hands out IDs in a wrapping range, and MessageQueue.Add keeps
 * LastMessageID in step with IDs that callers supply. Loading from the registry writes fields
 * directly, while loading from XML goes through the setters. Both loads end by rebuilding the
 * server list, so the new values reach every server.
 */
using System;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.ComponentModel;
using LorleDor.Resources;
using LorleDor.Gateway;
using LorleDor.Diagnostics;
using LorleDor.Common;
using LorleDor.Messaging;
using LorleDor.Utils;

namespace LorleDor
{
    [Serializable]
    public class ServerSettings
    {

        /// <summary>
        /// The default of five minutes between automatic reply checks. It is static, so every
        /// instance starts from the same value.
        /// </summary>
        private static TimeSpan _autoReceiveWaitTimeDefault = new TimeSpan(0, 5, 0);
        private ValidPeriod _validityPeriod = ValidPeriod.Default;
        private bool _deliveryReport;
        private bool _splitLongMessages;
        private bool _autoCheck;
        private bool _autoConfirm = true;
        /// <summary>
        /// The connection timeout in seconds. The TimeOut setter never lets it drop below 10.
        /// </summary>
        private int _timeOut = 30;
        private bool _secureServer;
        /// <summary>
        /// Holds the most recently issued message ID. NextMessageID is derived from this value
        /// rather than stored.
        /// </summary>
        private int _lastID;
        private int _batchSize = 100;
        private bool _testMode;
        private TimeSpan _autoReceiveWaitTime = _autoReceiveWaitTimeDefault;
        /// <summary>
        /// The lower bound for AutoReceiveWaitTime, one minute by default.
        /// </summary>
        private TimeSpan _minCheckReplyInterval = new TimeSpan(0, 1, 0);

        /// <summary>
        /// Each Server is given the timeout, secure and test flags when it is built, so this list
        /// is rebuilt or updated whenever those change.
        /// </summary>
        private Servers _servers = new Servers();
        private ProxyDetails _proxy = new ProxyDetails();
        /// <summary>
        /// Starts as a NoLogger, so the constructor's check below replaces it.
        /// </summary>
        private Logger _logger = new NoLogger();

        /// <summary>
        /// Servers are built from the field defaults. Because _logger starts as a NoLogger, the
        /// check is true here, so a new instance gets the logger created for LogType.DebugWindow.
        /// </summary>
        public ServerSettings()
        {
            SetupServers();
            if (Logger is NoLogger)
            {
                Logger = Logger.CreateLogger(LogType.DebugWindow, "");
            }
        }

        /// <summary>
        /// Excluded from XML and set only internally, so loading a file keeps the default
        /// one-minute floor.
        /// </summary>
        [XmlIgnore]
        public TimeSpan MinCheckReplyInterval
        {
            get { return _minCheckReplyInterval; }
            internal set { _minCheckReplyInterval = value; }
        }

        /// <summary>
        /// Copies the settings field by field, bypassing the setters, so nothing is logged or
        /// clamped. The proxy is cloned, but the copy shares this instance's logger object.
        /// SetupServers runs again so the copy's servers carry the copied timeout, secure and test
        /// flags. MinCheckReplyInterval keeps its default in the copy.
        /// </summary>
        public ServerSettings Clone()
        {
            ServerSettings newSettings = new ServerSettings();

            newSettings._validityPeriod = this._validityPeriod;
            newSettings._deliveryReport = this._deliveryReport;
            newSettings._splitLongMessages = this._splitLongMessages;
            newSettings._autoCheck = this._autoCheck;
            newSettings._autoConfirm = this._autoConfirm;
            newSettings._timeOut = this._timeOut;
            newSettings._secureServer = this._secureServer;
            newSettings._lastID = this._lastID;
            newSettings._batchSize = this._batchSize;
            newSettings._autoReceiveWaitTime = this._autoReceiveWaitTime;
            newSettings._proxy = this.Proxy.Clone();
            newSettings._testMode = this._testMode;
            newSettings._logger = this.Logger;
            newSettings.SetupServers();
            return newSettings;
        }

        /// <summary>
        /// Never returns null. A null field is replaced on read, and assigning null stores a
        /// NoLogger, so callers can log without checking.
        /// </summary>
        [Browsable(false)]
        public Logger Logger
        {
            get
            {
                if (_logger == null)
                {
                    _logger = new NoLogger(); //default
                }
                return _logger;
            }
            set
            {
                if (value == null)
                {
                    _logger = new NoLogger(); //default
                }
                else
                {
                    _logger = value;
                }
            }
        }

        [Description("The Validity Period for a message within the mobile network")]
        [Category("Default Message Settings")]
        [DefaultValue(ValidPeriod.Default)]
        public ValidPeriod ValidityPeriod
        {
            get { return _validityPeriod; }
            set
            {
                _validityPeriod = value;
                // Each public setter in this group writes an Extra-level log line with the value
                // it stored.
                Logger.WriteLine(LogEntryType.Extra, "ValidityPeriod changed to : {0} ", _validityPeriod);
            }
        }

        [Category("Default Message Settings")]
        [DefaultValue(false)]
        [Description("Request a delivery report for this message (may incur additional charges)")]
        public bool DeliveryReport
        {
            get { return _deliveryReport; }
            set
            {
                _deliveryReport = value;
                Logger.WriteLine(LogEntryType.Extra, "DeliveryReport changed to : {0} ", _deliveryReport);
            }
        }

        [Category("Default Message Settings")]
        [DefaultValue(0)]
        [Description("The last MessageID that was assigned to a message.  Will be incremented for the next message.")]
        public int LastMessageID
        {
            get { return _lastID; }
            set
            {
                // Clamps into the range from Message.MessageIDMinimum to Message.MessageIDMaximum.
                // When MessageQueue.Add receives a caller-supplied ID it sets this property, so
                // later auto-assigned IDs continue from that ID.
                _lastID = Math.Max(value, Message.MessageIDMinimum);
                _lastID = Math.Min(_lastID, Message.MessageIDMaximum);
                Logger.WriteLine(LogEntryType.Extra, "LastMessageID changed to : {0} ", _lastID);
            }
        }

        [Category("Default Message Settings")]
        [DefaultValue(1)]
        [Description("The next MessageID to be assigned to a message.")]
        public int NextMessageID
        {
            get
            {
                // Adding one to int.MaxValue would overflow, so 1 is reported in that case
                // instead.
                if (_lastID >= int.MaxValue)
                {
                    return 1;
                }
                else
                {
                    return _lastID + 1;
                }
            }
            set
            {
                // Stores the ID before the requested one, so that AssignNextMessageID returns the
                // requested ID next. For example, setting 500 leaves _lastID at 499.
                int nextID = Math.Max(value, Message.MessageIDMinimum);
                nextID = Math.Min(nextID, Message.MessageIDMaximum);
                // Asking for the minimum stores the maximum instead, because AssignNextMessageID
                // wraps from the maximum back to the minimum.
                if (nextID == Message.MessageIDMinimum)
                {
                    _lastID = Message.MessageIDMaximum;
                }
                else
                {
                    _lastID = nextID - 1;
                }
                Logger.WriteLine(LogEntryType.Extra, "NextMessageID changed to : {0} ", nextID);
            }
        }

        /// <summary>
        /// Advances the counter and returns the new value, wrapping from Message.MessageIDMaximum
        /// back to Message.MessageIDMinimum. MessageQueue.Add calls this inside its queue lock for
        /// messages that have no ID yet. Unlike the LastMessageID setter, it writes no log line.
        /// </summary>
        internal int AssignNextMessageID()
        {
            if (_lastID == Message.MessageIDMaximum)
            {
                _lastID = Message.MessageIDMinimum;
            }
            else
            {
                _lastID++;
            }
            return _lastID;
        }

        [Category("Default Server Settings")]
        [DefaultValue(false)]
        [Description("Automatically split long messages")]
        public bool SplitLongMessages
        {
            get { return _splitLongMessages; }
            set
            {
                _splitLongMessages = value;
                Logger.WriteLine(LogEntryType.Extra, "Autosplit changed to : {0} ", _splitLongMessages);
            }
        }

        [Category("Default Server Settings")]
        [Description("How long to wait between automatic reply checks")]
        [XmlIgnore]
        public TimeSpan AutoReceiveWaitTime
        {
            get { return _autoReceiveWaitTime; }
            set
            {
                _autoReceiveWaitTime = value;
                // Values below MinCheckReplyInterval are raised to it. With the default one-minute
                // floor, 20 seconds becomes 60 seconds.
                if (_autoReceiveWaitTime < _minCheckReplyInterval)
                {
                    _autoReceiveWaitTime = _minCheckReplyInterval;
                }
            }
        }

        /// <summary>
        /// AutoReceiveWaitTime in whole seconds, as the XML file holds it: the serializer writes a
        /// TimeSpan as an empty element.
        /// </summary>
        [Browsable(false)]
        [XmlElement("AutoReceiveWaitTime")]
        public int AutoReceiveWaitSeconds
        {
            // The cast truncates fractional seconds, so 90.7 seconds is written as 90.
            get { return (int)_autoReceiveWaitTime.TotalSeconds; }
            // Writes the field directly, without the minimum check. LoadSettings(string) then
            // copies the value through AutoReceiveWaitTime, where the floor does apply.
            set { _autoReceiveWaitTime = TimeSpan.FromSeconds(value); }
        }


        [Category("Default Server Settings")]
        [DefaultValue(true)]
        [Description("Automatically confirm receipt of replies and reports")]
        public bool AutoConfirm
        {
            get { return _autoConfirm; }
            set
            {
                _autoConfirm = value;
                Logger.WriteLine(LogEntryType.Extra, "AutoConfirm changed to : {0} ", _autoConfirm);
            }
        }

        [Category("Default Server Settings")]
        [DefaultValue(false)]
        [Description("Automatically check for replies")]
        public bool AutoCheck
        {
            get { return _autoCheck; }
            set
            {
                _autoCheck = value;
                Logger.WriteLine(LogEntryType.Extra, "AutoCheck changed to : {0} ", _autoCheck);
            }
        }

        [Category("Default Server Settings")]
        [DefaultValue(30)]
        [Description("Timeout settings for internet connection (Seconds)")]
        public int TimeOut
        {
            get { return _timeOut; }
            set
            {
                // Values of 10 or less become 10, so 5 gives 10 while 45 stays 45. Existing
                // servers received the old timeout when they were built, so each one is updated
                // here.
                _timeOut = value <= 10 ? 10 : value;
                foreach (Server server in _servers)
                {
                    server.TimeOut = _timeOut;
                }
                Logger.WriteLine(LogEntryType.Extra, "TimeOut changed to : {0} ", _timeOut);
            }
        }

        [Category("Default Server Settings")]
        [DefaultValue(100)]
        [Description("Number of Messages to send in a batch. Recommended values are in the range of 50 - 300")]
        public int BatchSize
        {
            get { return _batchSize; }
            set
            {
                // Zero and negative sizes become 1, so the stored size is always at least 1.
                _batchSize = value <= 1 ? 1 : value;
                Logger.WriteLine(LogEntryType.Extra, "BatchSize changed to : {0} ", _batchSize);
            }
        }

        [Category("Default Server Settings")]
        [DefaultValue(false)]
        [Description("Use https:// protocol to communicate with the lorledor Server")]
        public bool SecureServer
        {
            get { return _secureServer; }
            set
            {
                _secureServer = value;
                foreach (Server server in _servers)
                {
                    // Servers are given the secure flag at construction, so existing ones are
                    // updated here to match.
                    server.SecureServer = _secureServer;
                }
                Logger.WriteLine(LogEntryType.Extra, "SecureServer changed to : {0} ", _secureServer);
            }
        }

        [Description("Details of the Proxy Server if required to access the internet")]
        [Category("Default Server Settings")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ProxyDetails Proxy
        {
            get { return _proxy; }
            set
            {
                _proxy = value;
                // A null assignment becomes a fresh ProxyDetails, so Proxy is never null for the
                // load and save code that dereferences it.
                if (_proxy == null)
                {
                    _proxy = new ProxyDetails();
                }
            }
        }

        [Category("Default Server Settings")]
        [DefaultValue(false)]
        [Description("Do not post to the gateway, just log the post string to the default logger")]
        public bool TestMode
        {
            get { return _testMode; }
            set
            {
                _testMode = value;
                foreach (Server server in _servers)
                {
                    // Servers are given the test flag at construction, so existing ones are
                    // updated here to match.
                    server.TestMode = _testMode;
                }
                Logger.WriteLine(LogEntryType.Extra, "Test mode changed to : {0} ", _testMode);
            }
        }

        /// <summary>
        /// SetupServers and SetupTestServer clear and refill whatever list this property currently
        /// holds.
        /// </summary>
        internal Servers Servers
        {
            get { return _servers; }
            set { _servers = value; }
        }

        internal void SetupServers()
        {
            // Builds six servers. The first is added without the extra flag, and the other five
            // pass true for it. Each server takes the current timeout, secure and test fields, so
            // call this after changing those fields directly.
            _servers.Clear();
            //primary server
            _servers.Add(new Server("sms0.gateway.example", _timeOut, _secureServer, _testMode));
            _servers.Add(new Server("sms1.gateway.example", _timeOut, _secureServer, _testMode, true));
            _servers.Add(new Server("sms2.gateway.example", _timeOut, _secureServer, _testMode, true));
            _servers.Add(new Server("sms0.gateway-backup.example", _timeOut, _secureServer, _testMode, true));
            _servers.Add(new Server("sms1.gateway-backup.example", _timeOut, _secureServer, _testMode, true));
            _servers.Add(new Server("sms2.gateway-backup.example", _timeOut, _secureServer, _testMode, true));
        }

        internal void SetupTestServer()
        {
            // Replaces every server with a single one that is added without the extra flag and
            // uses the same current flags. A later SetupServers call or settings load brings back
            // the standard list.
            _servers.Clear();
            _servers.Add(new Server("192.168.19.6:81", _timeOut, _secureServer, _testMode));
        }

        /// <summary>
        /// Reads each value with the current field as the fallback, so a missing value keeps what
        /// the instance already had. Fields are assigned directly, so none of the setters'
        /// clamping, logging or per-server updates run. Any exception, such as a bad format or
        /// cast, is logged through MessageController.Settings' logger and returns false. Fields
        /// read before the failure stay changed.
        /// </summary>
        public bool LoadSettings(RegistryKey FromRegistryKey)
        {
            try
            {
                LorleDor.Resources.ResourceController.GetString("testing");

                // RegistryKey.SetValue stores a bool as its string form, so the value is read back
                // through ToString and parsed.
                _deliveryReport = bool.Parse(FromRegistryKey.GetValue("DeliveryReport", _deliveryReport).ToString());
                _validityPeriod = (ValidPeriod)Enum.Parse(typeof(ValidPeriod), (string)FromRegistryKey.GetValue("ValidityPeriod", _validityPeriod.ToString()));
                _autoCheck = bool.Parse(FromRegistryKey.GetValue("AutoCheck", _autoCheck).ToString());
                _autoConfirm = bool.Parse(FromRegistryKey.GetValue("AutoConfirm", _autoConfirm).ToString());
                _splitLongMessages = bool.Parse(FromRegistryKey.GetValue("SplitLongMessages", _splitLongMessages).ToString());
                // TimeOut and BatchSize are cast rather than parsed, because SetValue stores an
                // int as a DWORD, which reads back as an int.
                _timeOut = (int)FromRegistryKey.GetValue("TimeOut", _timeOut);
                _batchSize = (int)FromRegistryKey.GetValue("BatchSize", _batchSize);
                _secureServer = bool.Parse(FromRegistryKey.GetValue("SecureServer", _secureServer).ToString());
                _lastID = int.Parse(FromRegistryKey.GetValue("LastMessageID", _lastID).ToString());
                _testMode = bool.Parse(FromRegistryKey.GetValue("TestMode", _testMode).ToString());
                //Logger and verbosity
                string logSettings = (string)FromRegistryKey.GetValue("LogSettings", "");
                LogType logType = (LogType)Enum.Parse(typeof(LogType), (string)FromRegistryKey.GetValue("LogType", LogType.None.ToString()));
                Logger.Verbosity = (LogVerbosity)Enum.Parse(typeof(LogVerbosity), (string)FromRegistryKey.GetValue("LogVerbosity", LogVerbosity.None.ToString()));
                //the creation stamp and application name are static and shared across all logger instances
                Logger.CreationStamp = (string)FromRegistryKey.GetValue("LogCreationStamp", "");
                Logger.ApplicationName = (string)FromRegistryKey.GetValue("LogApplicationName", "");
                // A new logger is created only when the stored type or settings differ from the
                // current logger's, so an unchanged logger is kept.
                if (Logger.Type != logType || Logger.Settings != logSettings)
                {
                    _logger = Logger.CreateLogger(logType, logSettings);
                }
                // Stored as seconds. The field is set directly, so the MinCheckReplyInterval floor
                // does not apply here.
                _autoReceiveWaitTime = TimeSpan.FromSeconds(int.Parse(FromRegistryKey.GetValue("AutoReceiveWaitTime", _autoReceiveWaitTime.TotalSeconds).ToString()));

                Proxy.UseProxy = bool.Parse(FromRegistryKey.GetValue("UseProxy", Proxy.UseProxy).ToString());
                // Proxy details are read only when UseProxy is true. Otherwise the current proxy
                // values stay as they are.
                if (Proxy.UseProxy)
                {
                    string Host, User, Password, Domain;
                    int Port;
                    Host = FromRegistryKey.GetValue("ProxyAddress", "").ToString();
                    Port = (int)(FromRegistryKey.GetValue("ProxyPort", ""));

                    Proxy.HostName = Host;
                    Proxy.Port = Port;
                    User = FromRegistryKey.GetValue("ProxyUser", "").ToString();
                    // An empty stored user means default credentials. SaveSettings deletes the
                    // user value in that case, so the two stay in agreement.
                    if (string.IsNullOrEmpty(User))
                    {
                        Proxy.UseDefaultCredentials = true;
                    }
                    else
                    {
                        Proxy.UseDefaultCredentials = false;
                        Password = FromRegistryKey.GetValue("ProxyPass", "").ToString();
                        Domain = FromRegistryKey.GetValue("ProxyDomain", "").ToString();
                        Proxy.UserName = User;
                        Proxy.Password = Password;
                        Proxy.Domain = Domain;
                    }
                }
                // Rebuilds the servers so they take the loaded timeout, secure and test fields.
                SetupServers();
                return true;
            }
            catch (Exception ex)
            {
                MessageController.Settings.Logger.WriteException(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes every setting to the key. If any write throws, the exception is logged and the
        /// method returns false, and values written before the failure remain.
        /// </summary>
        public bool SaveSettings(RegistryKey ToRegistryKey)
        {
            bool result;
            try
            {
                ToRegistryKey.SetValue("DeliveryReport", _deliveryReport);
                ToRegistryKey.SetValue("ValidityPeriod", _validityPeriod.ToString());
                ToRegistryKey.SetValue("AutoCheck", _autoCheck);
                ToRegistryKey.SetValue("AutoConfirm", _autoConfirm);
                ToRegistryKey.SetValue("SplitLongMessages", _splitLongMessages);
                ToRegistryKey.SetValue("TestMode", _testMode);
                ToRegistryKey.SetValue("LastMessageID", _lastID);
                ToRegistryKey.SetValue("SecureServer", _secureServer);
                ToRegistryKey.SetValue("TimeOut", _timeOut);
                ToRegistryKey.SetValue("BatchSize", _batchSize);
                ToRegistryKey.SetValue("LogSettings", _logger.Settings);
                ToRegistryKey.SetValue("LogType", _logger.Type.ToString());
                ToRegistryKey.SetValue("LogVerbosity", Logger.Verbosity.ToString());
                ToRegistryKey.SetValue("LogCreationStamp", Logger.CreationStamp);
                ToRegistryKey.SetValue("LogApplicationName", Logger.ApplicationName);
                // Saved as a count of seconds, matching the TimeSpan.FromSeconds read in
                // LoadSettings.
                ToRegistryKey.SetValue("AutoReceiveWaitTime", _autoReceiveWaitTime.TotalSeconds);

                if (Proxy.UseProxy == true)
                {
                    ToRegistryKey.SetValue("UseProxy", Proxy.UseProxy.ToString());
                    ToRegistryKey.SetValue("ProxyAddress", Proxy.HostName);
                    ToRegistryKey.SetValue("ProxyPort", Proxy.Port);
                    if (Proxy.UseDefaultCredentials == true)
                    {
                        // Passing false makes DeleteValue ignore values that do not exist, so
                        // these deletions also succeed on a fresh key.
                        ToRegistryKey.DeleteValue("ProxyUser", false);
                        ToRegistryKey.DeleteValue("ProxyPass", false);
                        ToRegistryKey.DeleteValue("ProxyDomain", false);
                    }
                    else
                    {
                        ToRegistryKey.SetValue("ProxyUser", Proxy.UserName);
                        ToRegistryKey.SetValue("ProxyPass", Proxy.Password);
                        ToRegistryKey.SetValue("ProxyDomain", Proxy.Domain);
                    }
                }
                else
                {
                    // Without a proxy, every proxy value is removed, so a later load falls back to
                    // the instance's current UseProxy value.
                    ToRegistryKey.DeleteValue("UseProxy", false);
                    ToRegistryKey.DeleteValue("ProxyAddress", false);
                    ToRegistryKey.DeleteValue("ProxyBypassLocal", false);
                    ToRegistryKey.DeleteValue("ProxyBypassList", false);
                    ToRegistryKey.DeleteValue("ProxyUser", false);
                    ToRegistryKey.DeleteValue("ProxyPass", false);
                    ToRegistryKey.DeleteValue("ProxyDomain", false);
                }
                result = true;
            }
            catch (Exception ex)
            {
                MessageController.Settings.Logger.WriteException(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Deserialises a complete ServerSettings from the file and copies it through the public
        /// setters, so clamping, logging and per-server updates all apply. Returns false if the
        /// file does not exist or if any step throws; a thrown exception is logged first.
        /// </summary>
        public bool LoadSettings(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    // ExtraTypesForXML lets the serializer handle the logger subclasses and the
                    // other listed types stored in the file.
                    ServerSettings newSettings = ObjectXMLSerializer<ServerSettings>.Load(FileName, ExtraTypesForXML());
                    AutoCheck = newSettings.AutoCheck;
                    AutoConfirm = newSettings.AutoConfirm;
                    SplitLongMessages = newSettings.SplitLongMessages;
                    TestMode = newSettings.TestMode;
                    DeliveryReport = newSettings.DeliveryReport;
                    Proxy = newSettings.Proxy;
                    TimeOut = newSettings.TimeOut;
                    // Going through the setter applies the MinCheckReplyInterval floor to the
                    // seconds value that was read from the file.
                    AutoReceiveWaitTime = newSettings.AutoReceiveWaitTime;
                    BatchSize = newSettings.BatchSize;
                    // Goes through the setter, so a stored ID outside the message ID range is
                    // clamped into it.
                    LastMessageID = newSettings.LastMessageID;
                    SecureServer = newSettings.SecureServer;
                    ValidityPeriod = newSettings.ValidityPeriod;
                    //only replace the logger if none has been set yet
                    if (Logger is NoLogger)
                    {
                        _logger = Logger.CreateLogger(newSettings.Logger.Type, newSettings.Logger.Settings);
                    }
                    // Rebuilds the servers from the fields that the setters above just changed.
                    SetupServers();
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageController.Settings.Logger.WriteException(ex);
            }
            return false;
        }
        /// <summary>
        /// Keeps one backup. An existing file is renamed to the .bak name, and any older backup is
        /// deleted first because File.Move throws when the destination already exists. The settings
        /// are then written under the original name, so after a failed write the previous settings
        /// still sit in the .bak file.
        /// </summary>
        public bool SaveSettings(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    if (File.Exists(FileName + ".bak"))
                    {
                        File.Delete(FileName + ".bak");
                    }
                    File.Move(FileName, FileName + ".bak");
                }
                ObjectXMLSerializer<ServerSettings>.Save(this, FileName, ExtraTypesForXML());
                return true;
            }
            catch (Exception ex)
            {
                MessageController.Settings.Logger.WriteException(ex);
            }
            return false;
        }

        /// <summary>
        /// Types passed to the XML serializer in addition to ServerSettings itself. The Logger
        /// subclasses are listed because the Logger property can hold any of them at run time.
        /// </summary>
        private Type[] ExtraTypesForXML()
        {
            return new Type[] {typeof(ProxyDetails),
	                           typeof(Logger),
	                           typeof(NoLogger),
	                           typeof(WebLogger),
	                           typeof(DebugLogger),
	                           typeof(TextLogger),
	                           typeof(ValidPeriod),
	                           typeof(LogType),
	                           typeof(TimeSpan)
	                          };
        }
    }
}
