/*
 * Creates its own highlight list view model, binds both this view and the slide view to that one
 * instance, and lets callers reload items through it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Primitives;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HighlightBarSlide : ContentView
    {
        HighlightListViewModel ViewModel { get; set; } = new HighlightListViewModel();

        public HighlightBarSlide()
        {
            InitializeComponent();
            // Runs after InitializeComponent because slideView is only created there.
            SetupPage();
        }

        private void SetupPage()
        {
            BindingContext = ViewModel;
            slideView.BindingContext = ViewModel;
        }

        public async Task RefreshItems()
        {
            await ViewModel.RefreshItems();
        }
    }
}
