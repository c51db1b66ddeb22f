/*
 * Binds the view to its own news list view model during construction, then starts refreshing that
 * model's items without waiting for the refresh to finish.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsListView: ContentView
    {
	    public Task Initializing { get; set; }
	    private NewsListViewModel newsViewModel = new NewsListViewModel();
	    public NewsListView()
        {
            InitializeComponent();
            LoadNewsToContext();
        }

        private void LoadNewsToContext()
        {
            this.BindingContext = newsViewModel;
            // Runs after the binding context is set, so the refresh works on the model the view is
            // already bound to.
            SetupPage();
        }

        private async void SetupPage()
        {
            await newsViewModel.RefreshItems();
        }
    }
}
