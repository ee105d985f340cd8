/*
 * Holds an account's money balance, withdrawable balance and play point count, and raises a change
 * notice from each setter only when the stored value really changes.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class Account : EntityBase
    {
        private decimal balance;
        private decimal withdrawableBalance;
        private int playPoints;

        public decimal Balance
        {
            get
            {
                return balance;
            }
            set
            {
                // decimal.Equals compares by value and ignores scale, so setting 1.00m when 1.0m
                // is held returns here: the old 1.0m stays stored and no notice is raised.
                if (decimal.Equals(balance, value))
                    return;

                balance = value;

                RaisePropertyChanged("Balance");
            }
        }


        public decimal WithdrawableBalance
        {
            get
            {
                return withdrawableBalance;
            }
            set
            {
                if (decimal.Equals(withdrawableBalance, value))
                    return;

                withdrawableBalance = value;

                RaisePropertyChanged("WithdrawableBalance");
            }
        }


        public int PlayPoints
        {
            get
            {
                return playPoints;
            }
            set
            {
                if (playPoints == value)
                    return;

                playPoints = value;

                RaisePropertyChanged("PlayPoints");
            }
        }
    }
}
