/*
 * Shows the accessory categories for one platform. Construction logs two analytics events, binds a
 * CategoriesViewModel, starts its refresh and loads a header image from a fixed URL. Tapping a
 * category pushes an AccessoryListPage built from the platform name and that category's
 * accessories.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models.Accessories;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessoryCategoriesPage
    {
        public AccessoryCategoriesPage(CategoriesViewModel viewModel)
        {
            Analytics.TrackEvent("Open Page", new System.Collections.Generic.Dictionary<string, string> { { "page", "AccessoryCategoriesPage" } });
            Analytics.TrackEvent("Show Accessories for Platform", new System.Collections.Generic.Dictionary<string, string> { { "platform name", viewModel.PlatformName } });

            // The binding context is set before InitializeComponent, so the XAML bindings see the
            // view model when they are created.
            this.BindingContext = viewModel;

            InitializeComponent();
            // Constructors cannot await, so the refresh task is kept in Initializing for callers
            // that need to wait for the items.
            Initializing = viewModel.RefreshItems();
            ViewModel = viewModel;

            accessoriesImage.Source = ImageSource.FromUri(new System.Uri(Infrastructure.Services.Net.UrlResources.IMAGE_ACCESSORIES_URL));
        }

        /// <summary>
        /// Builds the view model from the id and name, then runs the main constructor.
        /// </summary>
        public AccessoryCategoriesPage(int platformId, string platformName) : this(new CategoriesViewModel(platformId, platformName))
        {
        }

        public Task Initializing { get; set; }

        public CategoriesViewModel ViewModel { get; }

        private async void CategoriesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps with no item are ignored.
            if (e.Item == null)
                return;

            AccessoryCategory category = e.Item as AccessoryCategory;
            AccessoryListViewModel viewModel = new AccessoryListViewModel(ViewModel.PlatformName, category.Accessories);
            await Navigation.PushAsync(new AccessoryListPage(viewModel));
        }
    }
}
