/*
 * One package record as the package service JSON gives it.
 * IPackageExperienceService.GetPackagesForAllClubs returns a list of these for a club number. All
 * members are plain settable values with no checks.
 */
namespace Rank.API.Extended.Contracts
{
    //This class shows all the data that the web services returns-thats why it has so many properties
    public class Packages
    {

        public Packages(){
        }

        public int id
        {
            get;
            set;
        }

        public int casinoNumber
        {
            get;
            set;
        }

        public int packID
        {
            get;
            set;
        }

        public string packname
        {
            get;
            set;
        }

        public int packType
        {
            get;
            set;
        }

        /// <summary>
        /// packCost and deposit are whole numbers with no currency or unit attached here.
        /// </summary>
        public int packCost
        {
            get;
            set;
        }

        public int minimumNumber
        {
            get;
            set;
        }

        public string html
        {
            get;
            set;
        }

        public int deposit
        {
            get;
            set;
        }
    }
}
