/*
 * Checks the loggers from Logger.CreateLogger and TextLogger. It covers how the static
 * Logger.Verbosity filters entries, text-file rotation, the None logger, and the event log through
 * Mono's local store. It also covers the web logger posting to the gateway's /log and coming back
 * from a registry save and load. Verbosity is shared static state, so each instance saves it when
 * constructed and restores it in Dispose, which xUnit calls after every test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LorleDor.Diagnostics;
using Microsoft.Win32;
using Xunit;

namespace LorleDor.Tests
{
    public class LoggingTests : IDisposable
    {
        readonly LogVerbosity _verbosity = Logger.Verbosity;

        public void Dispose()
        {
            Logger.Verbosity = _verbosity;
        }

        [Fact]
        public void TextLoggerWritesWhatTheVerbosityAllows()
        {
            StandIn.Reset();
            // A fresh GUID folder keeps runs apart, and the folder does not exist before the
            // logger writes.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "log.txt");
            Logger.Verbosity = LogVerbosity.Minimal;
            Logger logger = Logger.CreateLogger(LogType.TextFile, file);

            logger.WriteLine(LogEntryType.Error, "an error {0}", 1);
            logger.WriteLine(LogEntryType.Info, "some info");
            // Info is dropped at Minimal but kept after raising to Medium, so the level must be
            // read on each write, not when the logger is made.
            Logger.Verbosity = LogVerbosity.Medium;
            logger.WriteLine(LogEntryType.Info, "more info");

            string log = logger.GetLog();
            Assert.Contains("an error 1", log);
            Assert.DoesNotContain("some info", log);
            Assert.Contains("more info", log);
            Assert.Equal(file, logger.Settings);
            Assert.True(StandIn.Logged("more info"));
        }

        [Fact]
        public void TextLoggerRotatesALogPastItsSize()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // About 500,000 characters of old text, meant to push the file past the size that
            // makes the next write rotate it.
            File.WriteAllText(file, "old " + new string('x', 500000));
            Logger.Verbosity = LogVerbosity.Minimal;

            Logger logger = new TextLogger(file);
            logger.WriteLine(LogEntryType.Error, "new line");

            // The old file is expected to be renamed with 1 before the extension, so x.txt becomes
            // x1.txt. GetLogs(1) reads that older file while GetLog reads only the new one.
            Assert.True(File.Exists(Path.ChangeExtension(file, null) + "1.txt"));
            Assert.DoesNotContain("old ", logger.GetLog());
            Assert.StartsWith("old ", logger.GetLogs(1));
        }

        [Fact]
        public void NoLoggerPassesOnOnlyWhatTheVerbosityAllows()
        {
            StandIn.Reset();
            Logger.Verbosity = LogVerbosity.Minimal;
            Logger logger = Logger.CreateLogger(LogType.None, "");

            logger.WriteLine(LogEntryType.Info, "hidden info");
            // Exceptions get through at Minimal where Info does not.
            logger.WriteException(new Exception("shown error"));

            Assert.False(StandIn.Logged("hidden info"));
            Assert.True(StandIn.Logged("shown error"));
            Assert.Contains("shown error", logger.GetLog());
        }

        [Fact]
        public void WebLoggerPostsWhatTheVerbosityAllowsThroughTheProxyAndIsSavedByItsUrl()
        {
            ServerSettings settings = StandIn.Reset();
            Logger.Verbosity = LogVerbosity.Medium;
            // a host that can't be reached, so the line must go through the proxy, the stand-in
            settings.Logger = Logger.CreateLogger(LogType.Web, "http://logs.gateway.example/log");

            settings.Logger.WriteLine(LogEntryType.Info, "web info {0}", 1);
            settings.Logger.WriteLine(LogEntryType.Extra, "web extra");

            // StandIn.Server keeps the raw POST body, and the message is expected after the last
            // tab, following whatever fields the logger puts first.
            Assert.Contains(StandIn.Server.LogLines, line => line.EndsWith("\tweb info 1"));
            Assert.DoesNotContain(StandIn.Server.LogLines, line => line.Contains("web extra"));
            Assert.True(StandIn.Logged("web info 1"));
            // A throwaway key under a GUID name, so runs don't read each other's saved settings.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\LorleDorTests\" + Guid.NewGuid()))
            {
                // A save then load into a fresh ServerSettings must rebuild a WebLogger with the
                // same URL.
                Assert.True(settings.SaveSettings(key));
                ServerSettings loaded = new ServerSettings();
                Assert.True(loaded.LoadSettings(key));
                Assert.IsType<WebLogger>(loaded.Logger);
                Assert.Equal("http://logs.gateway.example/log", loaded.Logger.Settings);
            }
        }

        [Fact]
        public void EventLoggerWritesToTheEventLog()
        {
            // Under Mono, "local:" plus a folder keeps the event log as files there, so no system
            // event log is needed.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            Logger logger = Logger.CreateLogger(LogType.EventLog, "LorleDorTests");

            logger.WriteLine(LogEntryType.Error, "to the event log");

            Assert.Contains(new EventLog("Application").Entries.Cast<EventLogEntry>(), entry => entry.Message == "to the event log");
        }
    }
}
