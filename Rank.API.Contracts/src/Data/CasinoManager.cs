/*
 * Holds a casino manager's first and last name, title and photo URL as strings. Each setter
 * returns early when the new value matches the field; otherwise it stores the value and calls
 * RaisePropertyChanged with the property's name.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class CasinoManager : EntityBase
    {
        private string _firstName;
        private string _lastName;
        private string _photoUrl;
        private string _title;

        public string FirstName
        {
            get => _firstName;
            set
            {
                // The ordinal comparison is case-sensitive, so changing "smith" to "Smith" is
                // stored and raised. Two nulls count as equal, so assigning null over null does
                // nothing.
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _firstName = value;
                RaisePropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lastName = value;
                RaisePropertyChanged(nameof(LastName));
            }
        }

        public string PhotoUrl
        {
            get => _photoUrl;
            set
            {
                if (string.Equals(_photoUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The field is written before RaisePropertyChanged runs, so anything reading
                // PhotoUrl during that call sees the new value.
                _photoUrl = value;

                RaisePropertyChanged(nameof(PhotoUrl));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;

                RaisePropertyChanged(nameof(Title));
            }
        }
    }
}
