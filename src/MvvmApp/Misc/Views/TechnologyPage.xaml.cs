/*
 * Page that logs its opening to App Center Analytics, creates its category view model, builds the
 * XAML controls, then binds the category list and loads items.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TechnologyPage : ContentPage, IPageLifetime
    {
        private TechCategoryListViewModel _ViewModel;
        public TechnologyPage()
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> {
                { "page", "TechnologyPage" },
            });
            _ViewModel = new TechCategoryListViewModel();
            InitializeComponent();
            // Runs after InitializeComponent, which creates techCategoryListView.
            SetupPage();
        }

        public void CleanupPage()
        {
            _ViewModel = null;
        }
        /// <summary>
        /// Async void, so the constructor returns without waiting for RefreshItems to finish.
        /// </summary>
        private async void SetupPage()
        {
            techCategoryListView.BindingContext = _ViewModel;
            await _ViewModel.RefreshItems();
        }
    }
}
