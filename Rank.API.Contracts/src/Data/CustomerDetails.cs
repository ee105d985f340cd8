
/*
 * Pairs a customer record with the person's details, so both can be passed around as one object.
 */
namespace Rank.API.Contracts.Data
{
    public class CustomerDetails : EntityBase
    {
        private Customer customer;
        private Person person;

        public Customer Customer
        {
            get
            {
                return customer;
            }

            set
            {
                // Uses reference equality on the two objects, so a different instance with the
                // same data is still stored and raises a notice.
                if (customer == value)
                    return;

                customer = value;

                RaisePropertyChanged("Customer");
            }
        }


        public Person Person
        {
            get
            {
                return person;
            }
            set
            {
                if (person == value)
                    return;

                person = value;

                RaisePropertyChanged("Person");
            }
        }
    }
}
