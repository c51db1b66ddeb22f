/*
 * Code-behind for a settings page that builds its own view model, binds it as the page's data, and
 * flips that view model's push-notification flag on each tap.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsViewModel ViewModel { get; set; }

        public SettingsPage()
        {
            ViewModel = new SettingsViewModel();
            // The binding context is set before InitializeComponent, so the XAML bindings find
            // this view model as they are created.
            this.BindingContext = ViewModel;

            InitializeComponent();
        }

        private void Pushnotifications_Tapped(object sender, System.EventArgs e)
        {
            ViewModel.PushEnabled = !ViewModel.PushEnabled;
        }
    }
}
