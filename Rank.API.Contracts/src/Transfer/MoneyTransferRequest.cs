namespace Rank.API.Contracts.Transfer
{
	/// <summary>
	///     Transfer Funds With Token To Casino Request, /api/transferfundswithtoken
	/// </summary>
	public class MoneyTransferRequest : Request
	{
		private decimal _amount;
		private string _clientIPAddress;

		/// <summary>
		///     Amount to be transferred
		/// </summary>
		public decimal Amount
		{
			get => _amount;
			// The amount is stored as given, with no range or sign check here, so zero and
			// negative values pass through.
			set => _amount = value;
		}

		/// <summary>
		///     Client Ip Address
		/// </summary>
		public string ClientIPAddress
		{
			get => _clientIPAddress;
			set => _clientIPAddress = value;
		}
	}
}
