using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;

namespace QualaFen.Portable.MvvmApp.Catalog.Education.Views
{
    /// <summary>
    /// Represents the education products page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EducationProductsPage
    {
        private readonly PlatformListViewModel _platformList;

        /// <summary>
        /// Holds the setup task so it is started from the constructor without being awaited there.
        /// </summary>
        private readonly Task _initializing;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EducationProductsPage"/> class.
        /// </summary>
        /// <param name="type">The educational platform product type.</param>
        public EducationProductsPage(EducationType type)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "EducationProductsPage" } });
            InitializeComponent();

            _platformList = new PlatformListViewModel(type);
            // Setup runs after InitializeComponent because it needs the named list view created by
            // the XAML.
            _initializing = SetupPage();
        }

        private async Task SetupPage()
        {
            // The binding context is set before refreshing so the view's Items binding sees the
            // loaded items.
            platformListView.BindingContext = _platformList;
            await _platformList.RefreshItems();
        }
    }
}
