namespace LorleDor.Common
{
	using System;

	/// <summary>
	/// Enumeration of phone number types.
	/// </summary>
	[Flags]
	public enum PhoneNumberValidity
	{
        /// <summary>
        /// Unrecognised type.
        /// </summary>
        Invalid = 0,
		
		/// <summary>
		/// Known to be a mobile.
		/// </summary>
		Mobile = 1,
		
		/// <summary>
		/// Known to be a land line.
		/// </summary>
		Landline = 2,

        /// <summary>
        /// Can be either a mobile or a land line, but known to not be service number.
        /// </summary>
        Either = 3, //Mobile | Landline

        /// <summary>
        /// Known to be a service number.
        /// </summary>
        ServiceNo = 4
	}
}
