/*
 * Holds one account's login, contact, country and credit-balance values for editing in a property
 * grid, and moves them to and from the registry or an XML file. Registry save and load are paired
 * by value name. The password is written as bytes protected for the current Windows user, and it
 * is read back in either that form or as plain text. The file methods keep one .bak copy of the
 * previous file. ChangePassword sends the request through MessageController and adopts the new
 * password locally only once the gateway reports success.
 */
using System;



using System.Xml;

using System.Data;

using System.Xml.Serialization;

using System.IO;

using System.Security.Cryptography;

using System.Text;

using Microsoft.Win32;



using LorleDor.Common;

using LorleDor.Exceptions;


using System.ComponentModel;

using LorleDor.UI.Editors;
using LorleDor.Utils;



namespace LorleDor

{
    public class Account

    {

        /// <summary>
        /// Filled lazily by the Country getter, so reads through the property never see null.
        /// </summary>
        CountryDetails _country;



        private string _user = "";

        private string _password = "";

        private string _newPassword;

        private string _contactEmail = "";

        private string _contactPhone = "";

        private string _contactLandLine = "";

        private string _contactFirstName = "";

        private string _contactLastName = "";

        private int _balance = -1;



        public Account()

        {



        }



        public Account(string UserName, string Password)

        {

            this._user = UserName;

            this._password = Password;

        }



        public Account Clone()

        {

            // Reads the country through its getter, so a country that was never set is cloned from
            // the Australia default instead of staying null.
            return new Account() { _user = _user, _password = _password, _contactFirstName = _contactFirstName, _contactLastName = _contactLastName, _contactPhone=_contactPhone, _contactLandLine=_contactLandLine, _contactEmail=_contactEmail, _country = Country.Clone(), _balance = _balance};

        }


        [XmlAttribute]
        [DisplayName("User Name")]
        [Description("The lorledor account username")]
        [Category(" Login Details")]
        [ParenthesizePropertyName(true)]
        public string User

        {

            set { _user = value; }

            get { return _user; }

        }



        [XmlAttribute]
        [Description("The lorledor account password")]
        [PasswordPropertyText(true)]
        [Category(" Login Details")]
        public string Password

        {

            set { _password = value; }

            get { return _password; }

        }



        /// <summary>
        /// A new password
        /// </summary>
        public string NewPassword
        {
            set { _newPassword = value; }
            get { return _newPassword; }
        }



        [XmlIgnore]
        [Description("Account contact's email address")]
        [Category("Contact Details")]
        [DisplayName("Contact Email")]
        public string ContactEmail
        {
            set { _contactEmail = value; }
            get { return _contactEmail; }

        }



        [XmlIgnore]
        [Category("Contact Details")]
        [DisplayName("Contact Mobile Phone")]
        [Description("Account contact's mobile phone number.")]
        public string ContactPhone
        {
            set { _contactPhone = value; }
            get { return _contactPhone; }

        }


        [XmlIgnore]
        [DisplayName("Contact Landline Phone")]
        [Category("Contact Details")]
        [Description("Account contact's landline phone number")]
        public string ContactLandLine
        {
            set { _contactLandLine = value; }
            get { return _contactLandLine; }
        }


        [XmlIgnore]
        [Category("Contact Details")]
        [DisplayName("Contact First Name")]
        [ParenthesizePropertyName(true)]
        [Description("Account contact's First name")]
        public string ContactFirstName
        {
            set { _contactFirstName = value; }
            get { return _contactFirstName; }
        }


        [XmlIgnore]
        [Category("Contact Details")]
        [Description("Account contact's Last name")]
        [DisplayName("Contact Last Name")]
        [ParenthesizePropertyName(true)]
        public string ContactLastName
        {
            set { _contactLastName = value; }
            get { return _contactLastName; }
        }

        [XmlIgnore]
        [TypeConverter(typeof(CountryConverter))]
        public CountryDetails Country
        {
            get 
            {
                if (_country == null)
                {
                    // Lazy default: the first read of an unset country stores Australia, so later
                    // reads, Clone and SaveSettings all see that same entry.
                    _country = Countries.Australia;
                }

                return _country; 
            }
            set 
            {
                _country = value;
            }
        }



    [Category("Account Details")]
    [XmlIgnore]
    [Description("The number of messages that can be sent before credit expires. A value of -1 means the balance is unknown.")]
    [DisplayName("Credit Balance")]
    public int Balance
        {

            get { return _balance; }
            set { _balance = value; }

        }

        public bool ChangePassword(string newPassword)

        {
            // The action carries the current test-mode setting. PostToGateway is given this
            // account, whose Password still holds the old value at this point.
            LorleDor.Gateway.v2.ChangePasswordAction action = new LorleDor.Gateway.v2.ChangePasswordAction(newPassword, LorleDor.Messaging.MessageController.Settings.TestMode);
            // The cast expects the gateway to return a SuccessReturn for this action; any other
            // Return type throws InvalidCastException, which this method does not catch.
            LorleDor.Gateway.v2.SuccessReturn ret = (LorleDor.Gateway.v2.SuccessReturn)Messaging.MessageController.PostToGateway(this, action);
            // A gateway error is only logged, and ret.Success is returned as it stands, leaving
            // the stored password unchanged.
            if (ret.Exception != null)
                Messaging.MessageController.Settings.Logger.WriteException(ret.Exception);
            else if (ret.Success)
            {
                Messaging.MessageController.Settings.Logger.WriteLine(Diagnostics.LogEntryType.Info, "Password successfully changed.");
                // Updated only after the gateway confirms, so a failed change leaves the working
                // password in place.
                Password = newPassword;
            }
            return ret.Success;
        }



        /// <summary>
        /// Represent this object as a string
        /// </summary>
        /// <returns>The User.Password set as the current value of the User and Password properties</returns>
        public override string ToString()
        {
            return "User: " + this.User + ", Password: " + this.Password;
        }



        public bool LoadSettings(RegistryKey FromRegistryKey)

        {

            try
            {


                // Each GetValue passes the current field as its default, so a missing registry
                // value keeps what the object already had.
                _user = (string)FromRegistryKey.GetValue("User", _user);

                // Saved as bytes protected for this user; an older key holds plain text.
                object password = FromRegistryKey.GetValue("Password", _password);
                // Unprotect works only for the same Windows user who saved the bytes. A failure
                // goes to the catch below, with _user already replaced.
                _password = password is byte[] ? Encoding.UTF8.GetString(ProtectedData.Unprotect((byte[])password, null, DataProtectionScope.CurrentUser)) : (string)password;

                // ContactName is read only for this migration; SaveSettings never writes it.
                string name = (string)FromRegistryKey.GetValue("ContactName", "");
                string fname = (string)FromRegistryKey.GetValue("ContactFirstName", _contactFirstName);
                string lname = (string)FromRegistryKey.GetValue("ContactLastName", _contactLastName);

                // The legacy single name is split only when neither new value exists. "Ann Marie
                // Lee" gives first name "Ann" and last name "Marie Lee"; "Cher" gives "Cher" and
                // "".
                if (string.IsNullOrEmpty(fname) && string.IsNullOrEmpty(lname) && !string.IsNullOrEmpty(name))
                {
                    string[] newname = name.Split(' ');
                    fname = newname[0];
                    lname = name.Substring(newname[0].Length).Trim();
                }

                _contactLastName = lname;
                _contactFirstName = fname;
                _contactPhone = (string)FromRegistryKey.GetValue("ContactPhone", _contactPhone);
                _contactLandLine = (string)FromRegistryKey.GetValue("ContactLandLine", _contactLandLine);

                _contactEmail = (string)FromRegistryKey.GetValue("ContactEmail", _contactEmail);

                // The stored string is the key into Countries.All. The default is the current
                // country's own key, so a missing value reloads the same entry.
                _country = Countries.All[(string)FromRegistryKey.GetValue("Country", Country.Country)];



                return true;
            }
            catch (Exception ex)
            {
                // Fields are assigned in order, so values read before a failure stay replaced; the
                // caller learns of the failure only through the false return.
                Messaging.MessageController.Settings.Logger.WriteException(ex);
                return false;
            }

        }



        public bool SaveSettings(RegistryKey ToRegistryKey)
        {
            try
            {


                ToRegistryKey.SetValue("User", _user);
                // Always written as protected bytes, which is the form LoadSettings checks for
                // first.
                ToRegistryKey.SetValue("Password", ProtectedData.Protect(Encoding.UTF8.GetBytes(_password), null, DataProtectionScope.CurrentUser));
                ToRegistryKey.SetValue("ContactFirstName", _contactFirstName);
                ToRegistryKey.SetValue("ContactLastName", _contactLastName);
                ToRegistryKey.SetValue("ContactPhone", _contactPhone);
                ToRegistryKey.SetValue("ContactLandLine", _contactLandLine);
                ToRegistryKey.SetValue("ContactEmail", _contactEmail);
                // Saves the country's key string, which LoadSettings looks up again in
                // Countries.All.
                ToRegistryKey.SetValue("Country", Country.Country);
                return true;
            }
            catch (Exception ex)
            {
                Messaging.MessageController.Settings.Logger.WriteException(ex);
                return false;
            }

        }



        public bool LoadSettings(string FileName)
        {
            try
            {
                // A missing file returns false without touching any field.
                if (File.Exists(FileName))
                {


                    // Loaded into a temporary Account and copied field by field; this instance's
                    // Country and Balance are not taken from the file.
                    Account a = ObjectXMLSerializer<Account>.Load(FileName);
                    this.User = a.User;
                    this.Password = a.Password;
                    this.ContactFirstName = a.ContactFirstName;
                    this.ContactLastName = a.ContactLastName;
                    this.ContactPhone = a.ContactPhone;
                    this.ContactLandLine = a.ContactLandLine;
                    this.ContactEmail = a.ContactEmail;
                    return true;
                }
            }
            catch (Exception ex) { Messaging.MessageController.Settings.Logger.WriteException(ex); }
            return false;
        }



        public bool SaveSettings(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                {
                    // Only one backup is kept: an earlier .bak is deleted before the current file
                    // takes its name.
                    if (File.Exists(FileName + ".bak"))
                        File.Delete(FileName + ".bak");
                    File.Move(FileName, FileName + ".bak");
                }
                // If saving throws after the move, the previous contents survive only as the .bak
                // file, and the method returns false.
                ObjectXMLSerializer<Account>.Save(this, FileName);
                return true;
            }
            catch (Exception ex) { Messaging.MessageController.Settings.Logger.WriteException(ex); }
            return false;
        }


    }

}
