/*
 * Describes a payment method: deposit and withdrawal flags, expiry date, numeric id, last four
 * digits and method type. Every setter compares the new value with its field and returns when they
 * match. Otherwise it stores the value and calls RaisePropertyChanged with the property's name.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class PaymentMethod : EntityBase
    {
        private bool _canDeposit;
		private bool _canWithdraw;
		private DateTime _expiryDate;
		private int _id;
		private string _lastFourDigits;
		private string _methodType;

		public bool CanDeposit
        {
            get => _canDeposit;
			set
			{
				// On a new instance the flag is false, so assigning false raises nothing. The same
				// holds for Id set to 0.
				if (_canDeposit == value)
				{
					return;
				}

				_canDeposit = value;

				RaisePropertyChanged(nameof(CanDeposit));
			}
        }

        public bool CanWithdraw
        {
            get => _canWithdraw;
	        set
	        {
		        if (_canWithdraw == value)
		        {
			        return;
		        }

		        _canWithdraw = value;

		        RaisePropertyChanged(nameof(CanWithdraw));
	        }
        }

        public DateTime ExpiryDate
        {
            get => _expiryDate;
	        set
	        {
		        // DateTime equality compares ticks only, so the same ticks tagged Utc and Local
		        // count as unchanged. Assigning DateTime.MinValue to a new instance also raises
		        // nothing.
		        if (DateTime.Equals(_expiryDate, value))
		        {
			        return;
		        }

		        _expiryDate = value;

		        RaisePropertyChanged(nameof(ExpiryDate));
	        }
        }

        public int Id
        {
            get => _id;
			set
			{
				if (_id == value)
				{
					return;
				}

				_id = value;

				RaisePropertyChanged(nameof(Id));
			}
        }

        public string LastFourDigits
        {
            get => _lastFourDigits;
			set
			{
				if (string.Equals(_lastFourDigits, value, StringComparison.Ordinal))
				{
					return;
				}

				_lastFourDigits = value;

				RaisePropertyChanged(nameof(LastFourDigits));
			}
        }

        public string MethodType
        {
            get => _methodType;
			set
			{
				if (string.Equals(_methodType, value, StringComparison.Ordinal))
				{
					return;
				}

				_methodType = value;

				RaisePropertyChanged(nameof(MethodType));
			}
        }
    }
}
