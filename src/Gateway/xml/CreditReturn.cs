/*
 * A gateway Return that also carries an integer credit balance.
 */
namespace LorleDor.Gateway.xml
{
	using Common;

	internal class CreditReturn : Return
	{
		private int _balance;

		internal CreditReturn()
			: base() { }


		public int Balance
		{
			get { return _balance; }
			set { _balance = value; }
		}
	}
}
