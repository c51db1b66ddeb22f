/*
 * Popup page that uses the view model it is given as its binding context; tapping a list item
 * flips that distributor's checked flag, so the selection is kept on the distributor objects
 * rather than in the page.
 */
using QualaFen.Portable.MvvmApp.Shopping.Model;
using QualaFen.Portable.MvvmApp.Shopping.ViewModel;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Shopping.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendCartToDistributorPopupPage : PopupPage
    {
        private readonly SendCartToDistributorViewModel _sendCartToDistributorViewModel;

        public SendCartToDistributorPopupPage(SendCartToDistributorViewModel sendCartToDistributorViewModel)
        {
            InitializeComponent();
            _sendCartToDistributorViewModel = sendCartToDistributorViewModel;
            // The view model is set after InitializeComponent, and the XAML bindings then resolve
            // against it.
            this.BindingContext = _sendCartToDistributorViewModel;
        }

        void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e == null) return;
            var distributor = e.Item as Distributor;
            // Each tap toggles the flag, so a second tap on the same distributor clears it.
            distributor.IsChecked = !distributor.IsChecked;
        }
    }
}
