/*
 * Checks that ServerSettings and Account survive a save and a load, both through an XML file and
 * through a per-test registry key under HKEY_CURRENT_USER. Changed builds settings that differ
 * from the defaults, and AssertChanged checks the loaded copy, so the file and registry tests
 * compare the same fields. The account test also covers which fields each store keeps and how the
 * registry password is held. It also reads a key in an older layout with a single contact name.
 * Load failures show as false returns from LoadSettings.
 */
using System;
using System.IO;
using LorleDor.Common;
using LorleDor.Gateway;
using LorleDor.Messaging;
using Microsoft.Win32;
using Xunit;

namespace LorleDor.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Starts from StandIn.Reset, so the proxy is already on and pointed at loopback; only its
        /// port is changed here.
        /// </summary>
        static ServerSettings Changed()
        {
            ServerSettings settings = StandIn.Reset();
            settings.BatchSize = 42;
            settings.DeliveryReport = true;
            settings.ValidityPeriod = ValidPeriod.OneDay;
            // Stored as the last ID used, so a loaded copy reports 78 as NextMessageID.
            settings.LastMessageID = 77;
            // TimeOut is checked on the rebuilt servers rather than on the settings object itself.
            settings.TimeOut = 45;
            settings.Proxy.Port = 3128;
            settings.AutoCheck = true;
            return settings;
        }

        static void AssertChanged(ServerSettings loaded)
        {
            Assert.Equal(42, loaded.BatchSize);
            Assert.True(loaded.DeliveryReport);
            Assert.Equal(ValidPeriod.OneDay, loaded.ValidityPeriod);
            Assert.Equal(78, loaded.NextMessageID);
            // UseProxy comes from StandIn.Reset, since Changed does not set it.
            Assert.True(loaded.Proxy.UseProxy);
            Assert.Equal(3128, loaded.Proxy.Port);
            Assert.True(loaded.AutoCheck);
            // the rebuilt server list carries the loaded timeout
            Assert.Equal(6, loaded.Servers.Count);
            Assert.All(loaded.Servers, server => Assert.Equal(45, server.TimeOut));
        }

        [Fact]
        public void ServerSettingsSaveAndLoadAnXmlFileKeepingABackup()
        {
            // A fresh GUID name keeps this run's file apart from any earlier one.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            ServerSettings settings = Changed();

            Assert.True(settings.SaveSettings(file));
            // The second save finds the first file and leaves a .bak copy beside it.
            Assert.True(settings.SaveSettings(file));
            Assert.True(File.Exists(file + ".bak"));

            // The values are loaded into a plain new ServerSettings, so every checked value must
            // come from the file.
            ServerSettings loaded = new ServerSettings();
            Assert.True(loaded.LoadSettings(file));
            AssertChanged(loaded);
            // A missing file gives false rather than an exception.
            Assert.False(loaded.LoadSettings(file + ".missing"));
        }

        [Fact]
        public void ServerSettingsSaveAndLoadTheRegistry()
        {
            ServerSettings settings = Changed();
            // Each run writes to its own GUID-named subkey of the current user's hive.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\LorleDorTests\" + Guid.NewGuid()))
            {
                Assert.True(settings.SaveSettings(key));
                ServerSettings loaded = new ServerSettings();
                Assert.True(loaded.LoadSettings(key));
                AssertChanged(loaded);
                // the load reads the embedded en-AU resources
                Assert.Equal("LorleDor", LorleDor.Resources.ResourceController.GetString("ApplicationName"));

                // a stored ValidityPeriod that is no member fails the whole load
                key.SetValue("ValidityPeriod", "Fortnight");
                Assert.False(new ServerSettings().LoadSettings(key));
            }
        }

        [Fact]
        public void AccountSavesAndLoadsAnXmlFileAndTheRegistry()
        {
            StandIn.Reset();
            // Country takes a Countries member, and the registry load later returns that same
            // instance.
            Account account = new Account("alice", "secret1") { ContactFirstName = "Alice", ContactLastName = "Smith", ContactEmail = "alice@example.org", Country = Countries.NZ };
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            // The account file keeps the user and password but none of the contact fields.
            Assert.True(account.SaveSettings(file));
            Account fromFile = new Account();
            Assert.True(fromFile.LoadSettings(file));
            Assert.Equal("alice", fromFile.User);
            Assert.Equal("secret1", fromFile.Password);
            // the contact details are not part of the file
            Assert.Equal("", fromFile.ContactEmail);

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\LorleDorTests\" + Guid.NewGuid()))
            {
                // After this save the Password value must be exactly a byte array, and
                // Assert.IsType rejects a string.
                Assert.True(account.SaveSettings(key));
                // the password is kept protected for this user, not as plain text
                Assert.IsType<byte[]>(key.GetValue("Password"));
                Account fromRegistry = new Account();
                Assert.True(fromRegistry.LoadSettings(key));
                Assert.Equal("secret1", fromRegistry.Password);
                Assert.Equal("alice@example.org", fromRegistry.ContactEmail);
                Assert.Equal("Smith", fromRegistry.ContactLastName);
                // Assert.Same checks reference identity, so the load maps the stored value back to
                // the shared Countries.NZ object.
                Assert.Same(Countries.NZ, fromRegistry.Country);

                // an older key holds one ContactName, split at its first space, and a plain password
                key.DeleteValue("ContactFirstName");
                key.DeleteValue("ContactLastName");
                // With the first and last name values removed, LoadSettings falls back to
                // ContactName and yields Bob as the first name.
                key.SetValue("ContactName", "Bob Jones");
                // A string password, unlike the byte array written above, is read back unchanged.
                key.SetValue("Password", "plain12");
                Account split = new Account();
                Assert.True(split.LoadSettings(key));
                Assert.Equal("Bob", split.ContactFirstName);
                Assert.Equal("plain12", split.Password);
            }
        }
    }
}
