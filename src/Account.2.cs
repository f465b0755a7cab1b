namespace LorleDor
{
	using System;
    using LorleDor.Resources;

	/// <summary>
	/// A struct that holds the LorleDor account information
	/// </summary>
	public struct Account
	{
		private string _User;
		private string _Password;
		private string _NewPassword;

		private string _ContactEmail;
		private string _ContactPhone;
		private string _ContactFirstName;
		private string _ContactLastName;
				
		public string User
		{
			get
			{
				return _User;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
					throw new System.ArgumentException(ResourceController.GetString("Account_EmptyUser"));
				_User = value;
			}
		}

		/// <summary>
		/// The password
		/// </summary>
		public string Password
		{
			get
			{
				return _Password;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
					throw new System.ArgumentException(ResourceController.GetString("Account_EmptyPassword"));
				_Password = value;
			}
		}

		/// <summary>
		/// A new password
		/// </summary>
		public string NewPassword
		{
			get
			{
				return _NewPassword;
			}
			set
			{
				_NewPassword = value;
			}
		}

		/// <summary>
		/// The email for the contact associated with this user.
		/// </summary>
		public string ContactEmail
		{
			get
			{
				return _ContactEmail;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new System.ArgumentException(ResourceController.GetString("Account_EmaillEmpty"));

				_ContactEmail = value;
			}
		}

		/// <summary>
		/// The phone number for the contact associated with this user.
		/// </summary>
		public string ContactPhone
		{
			get
			{
				return _ContactPhone;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new System.ArgumentException(ResourceController.GetString("Account_PhoneEmpty"));

				_ContactPhone = value;
			}
		}

		/// <summary>
		/// The contact's first name associated with this user.
		/// </summary>
		public string ContactFirstName
		{
			get
			{
				return _ContactFirstName;
			}
			set
			{
				_ContactFirstName = value;
			}
		}

		/// <summary>
		/// The contact's last name associated with this user.
		/// </summary>
		public string ContactLastName
		{
			get
			{
				return _ContactLastName;
			}
			set
			{
				_ContactLastName = value;
			}
		}

		/// <summary>
		/// Represent this object as a string
		/// </summary>
		/// <returns>The User.Password set as the current value of the User and Password properties</returns>
		public override string ToString()
		{
			// Output includes the password in plain text.
			return "User: " + this.User + ", Password: " + this.Password;
		}
	}
}
