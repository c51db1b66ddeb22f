/*
 * Holds one distributor's contact details for display in a list. Each settable property stores its
 * value in a backing field and then raises a change notification by name, so bound views refresh.
 * ZipAndCity, Tel and Fax have no fields of their own. They are built from the other properties
 * each time they are read.
 */
using QualaFen.Portable.MvvmApp.Core.ViewModels;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class DistributorListItemViewModel : BaseViewModel
    {
        #region Fields

        private int id;
        private string name;
        private string shortName;
        private string address;
        private string zip;
        private string city;
        private string phoneNr;
        private string faxNr;
        private string website;
        private string email;
        private string logoUrl;

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            // The string passed must match the property name exactly, otherwise bindings to Id are
            // not told about the change.
            set { id = value; OnPropertyChanged("Id"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; OnPropertyChanged("ShortName"); }
        }
        public string Address
        {
            get { return address; }
            set { address = value; OnPropertyChanged("Address"); }
        }
        public string Zip
        {
            get { return zip; }
            set { zip = value; OnPropertyChanged("Zip"); }
        }
        public string City
        {
            get { return city; }
            set { city = value; OnPropertyChanged("City"); }
        }
        /// <summary>
        /// For example, Zip "1000" and City "Town" give "1000 Town". A null City gives "1000 ",
        /// because string concatenation treats null as empty.
        /// </summary>
        public string ZipAndCity
        {
            get { return (Zip + " " + City); }
        }
        public string PhoneNr
        {
            get { return phoneNr; }
            set { phoneNr = value; OnPropertyChanged("PhoneNr"); }
        }
        /// <summary>
        /// Prefixes the stored number with a label. A null PhoneNr yields just "Tel. ".
        /// </summary>
        public string Tel
        {
            get { return ("Tel. " + PhoneNr); }
        }
        public string FaxNr
        {
            get { return faxNr; }
            set { faxNr = value; OnPropertyChanged("FaxNr"); }
        }
        /// <summary>
        /// Works the same way as Tel. A null FaxNr yields "Fax ".
        /// </summary>
        public string Fax
        {
            get { return ("Fax " + FaxNr); }
        }
        public string Website
        {
            get { return website; }
            set { website = value; OnPropertyChanged("Website"); }
        }
        public string Email
        {
            get { return email; }
            set { email = value; OnPropertyChanged("Email"); }
        }
        public string LogoUrl
        {
            get { return logoUrl; }
            set { logoUrl = value; OnPropertyChanged("LogoUrl"); }
        }

        #endregion
    }
}
