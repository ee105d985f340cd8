/*
 * Holds a person's name, birth date, postal address, phone numbers, email and preferred contact
 * methods. Most setters skip unchanged values and otherwise store the new value and call
 * RaisePropertyChanged with the property's name. Strings are compared ordinally, the date by
 * DateTime equality and the address by reference. The contact preferences are not compared at all.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class Person : EntityBase
    {
        private Address _address;
        private DateTime _dateOfBirth;
        private string _email;
		private string _firstName;
		private string _lastName;
        private string _mobile;
        private string _telephone;
        private string _title;
        private ContactMethod[] _contactPreferences;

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

        public string FirstName
        {
            get => _firstName;
			set
			{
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

        public DateTime DateOfBirth
        {
            get => _dateOfBirth;
	        set
	        {
		        // Equality looks at ticks and not Kind, so assigning the same date again with a
		        // different Kind raises nothing.
		        if (DateTime.Equals(_dateOfBirth, value))
		        {
			        return;
		        }

		        _dateOfBirth = value;

		        RaisePropertyChanged(nameof(DateOfBirth));
	        }
        }

        public Address Address
        {
            get => _address;
	        set
	        {
		        // Comparison is by reference: a different Address object with identical contents
		        // still raises. Editing fields of the current Address object does not raise
		        // Address here.
		        if (ReferenceEquals(_address, value))
		        {
			        return;
		        }

		        _address = value;

		        RaisePropertyChanged(nameof(Address));
	        }
        }

        public string Email
        {
            get => _email;
	        set
	        {
		        if (string.Equals(_email, value, StringComparison.Ordinal))
		        {
			        return;
		        }

		        _email = value;
		        RaisePropertyChanged(nameof(Email));
	        }
        }

        public string Telephone
        {
            get => _telephone;
			set
			{
				if (string.Equals(_telephone, value, StringComparison.Ordinal))
				{
					return;
				}

				_telephone = value;
				RaisePropertyChanged(nameof(Telephone));
			}
        }

        public string Mobile
        {
            get => _mobile;
			set
			{
				if (string.Equals(_mobile, value, StringComparison.Ordinal))
				{
					return;
				}

				_mobile = value;

				RaisePropertyChanged(nameof(Mobile));
			}
        }

        public ContactMethod[] ContactPreferences
        {
            get => _contactPreferences;
			set
			{
				// There is no equality check here, so assigning any array raises, even the one
				// already held or null over null. Changing elements inside the held array raises
				// nothing from this class.
				_contactPreferences = value;

				RaisePropertyChanged(nameof(ContactPreferences));
			}
        }
    }
}
