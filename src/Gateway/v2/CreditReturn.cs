/*
 * A success reply that also carries an account balance.
 */
using System.Xml.Serialization;

namespace LorleDor.Gateway.v2
{
	class CreditReturn : SuccessReturn
	{
		/// <summary>
		/// Starts at -1, so a balance that was never assigned differs from a real zero.
		/// </summary>
		private int _balance = -1;

		public CreditReturn()
		{
		}

		public int Balance
		{
			get { return _balance; }
			set { _balance = value; }
		}
	}
}
