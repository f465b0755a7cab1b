/*
 * Describes an account-details update for the gateway. GetPost remembers the account and
 * serialises this action inside a Header, and during that step the contact properties are read
 * from the account as XML attributes. The command name and the contact name have empty setters, so
 * any values read back from XML for them are dropped.
 */
using System;
using System.Xml.Serialization;

namespace LorleDor.Gateway.xml
{
    [Serializable()]
    [System.Xml.Serialization.XmlType("UpdateDetails")]

    internal class UpdateDetailsAction : Action
    {
        private Account _account;

        [XmlAttribute("Command")]
        public override string CommandName
        {
            get
            {
                return "UpdateDetails";
            }
            set
            {
            }
        }

        [XmlIgnore]
        public override ActionTypes ActionType
        {
            get
            {
                return ActionTypes.UpdateDetails;
            }
        }

        /// <summary>
        /// This must run before the contact properties are read, because they go through _account,
        /// which is null on an instance made with the parameterless constructor.
        /// </summary>
        internal override string GetPost(Account account)
        {
            _account = account;
            Header<UpdateDetailsAction> header = new Header<UpdateDetailsAction>(account, this);
            return header.Serialize();
        }

        internal override Type[] ExtraTypes(bool forPost)
        {
            if (forPost)
            {
                // For posting, the serializer is told about both the base Action type and this
                // derived type.
                return new Type[] { typeof(Action), typeof(UpdateDetailsAction) };
            }
            return new Type[0];
        }

        [XmlAttributeAttribute()]
        public string ContactEmail
        {
            get
            {
                return _account.ContactEmail;
            }
            set
            {
                _account.ContactEmail = value;
            }
        }

        [XmlAttributeAttribute()]
        public string ContactPhone
        {
            get
            {
                return _account.ContactPhone;
            }
            set
            {
                _account.ContactPhone = value;
            }
        }

        [XmlAttributeAttribute()]
        public string ContactName
        {
            get
            {
                // Joins the first and last names with a space and trims the result, so a missing
                // last name gives just the first name with no trailing space.
                return string.Join(" ", new string[] { _account.ContactFirstName, _account.ContactLastName }).Trim();
            }
            set
            {
            }
        }
        public UpdateDetailsAction() { }
    }
}
