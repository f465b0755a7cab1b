using System;

namespace LorleDor.Common
{
    /// <summary>
    /// One country's dialling rules: its name, its international prefix and the patterns that a
    /// national number (the digits after the prefix) matches for a mobile, a landline and a
    /// service number.
    /// </summary>
    [Serializable]
    public class CountryDetails
    {
        private string _country = "";
        private int _prefix;
        private string _validationCode = "";
        private string _voiceValidationCode = "";
        private string _serviceNoValidationCode = "";

        /// <summary>
        /// Needed by XmlSerializer, which reads Countries.xml.
        /// </summary>
        public CountryDetails() { }

        public CountryDetails(string country, int prefix, string validationCode, string voiceValidationCode)
            : this(country, prefix, validationCode, voiceValidationCode, "") { }

        public CountryDetails(string country, int prefix, string validationCode, string voiceValidationCode, string serviceNoValidationCode)
        {
            _country = country;
            _prefix = prefix;
            _validationCode = validationCode;
            _voiceValidationCode = voiceValidationCode;
            _serviceNoValidationCode = serviceNoValidationCode;
        }

        /// <summary>
        /// The country's name, the key of Countries' string indexer.
        /// </summary>
        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        /// <summary>
        /// The international dialling prefix, for example 61 for Australia.
        /// </summary>
        public int Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        /// <summary>
        /// The pattern a mobile number matches.
        /// </summary>
        public string ValidationCode
        {
            get { return _validationCode; }
            set { _validationCode = value; }
        }

        /// <summary>
        /// The pattern a landline number, which can take voice messages, matches.
        /// </summary>
        public string VoiceValidationCode
        {
            get { return _voiceValidationCode; }
            set { _voiceValidationCode = value; }
        }

        /// <summary>
        /// The pattern a service number matches; empty where the country has none listed.
        /// </summary>
        public string ServiceNoValidationCode
        {
            get { return _serviceNoValidationCode; }
            set { _serviceNoValidationCode = value; }
        }

        public CountryDetails Clone()
        {
            return (CountryDetails)MemberwiseClone();
        }

        /// <summary>
        /// The country name, which the property grid shows and CountryConverter matches on.
        /// </summary>
        public override string ToString()
        {
            return _country;
        }
    }
}
