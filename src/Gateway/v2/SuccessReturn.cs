/*
 * A reply that adds a success flag to Return; the parameterless constructor leaves the flag false.
 */
namespace LorleDor.Gateway.v2
{
	class SuccessReturn : Return
	{
		private bool _success;
		public SuccessReturn()
		{
		}
		public SuccessReturn(bool success)
		{
			this._success = success;
		}
		public bool Success
		{
			get { return _success; }
			set { _success = value; }
		}
	}
}
