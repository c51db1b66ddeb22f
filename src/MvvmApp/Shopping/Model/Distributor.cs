using QualaFen.Portable.MvvmApp.Core.ViewModels;

namespace QualaFen.Portable.MvvmApp.Shopping.Model
{
    /// <summary>
    /// A distributor row in the send-cart popup; IsChecked marks it as a recipient.
    /// </summary>
    public class Distributor : BaseViewModel
    {
        private bool _isChecked;

        public Distributor(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged();
            }
        }
    }
}
