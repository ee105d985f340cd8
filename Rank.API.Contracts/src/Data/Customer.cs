/*
 * Holds a customer's user name. The setter ignores a value that is ordinally equal to the current
 * one and otherwise stores it and calls RaisePropertyChanged.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class Customer : EntityBase
    {
        private string _userName;

        public string UserName
        {
            get => _userName;
	        set
	        {
		        if (string.Equals(_userName, value, StringComparison.Ordinal))
		        {
			        return;
		        }

		        _userName = value;
		        RaisePropertyChanged(nameof(UserName));
            }
        }
    }
}
