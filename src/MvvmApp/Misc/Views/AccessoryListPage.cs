/*
 * Sets up the accessory list page: it logs an analytics event, binds the view model, builds the
 * XAML, starts the item refresh and loads the header image from a remote address.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessoryListPage : ContentPage
    {
        /// <summary>
        /// Holds the unawaited refresh task, so callers can await or observe it.
        /// </summary>
        public Task Initializing { get; }
        public AccessoryListPage(AccessoryListViewModel viewModel)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "AccessoryListPage" } });
            BindingContext = viewModel;
            InitializeComponent();
            // Started without awaiting, so the constructor returns before items load.
            Initializing = viewModel.RefreshItems();
            // Set after InitializeComponent, because accessoriesImage exists only once the XAML is
            // built.
            accessoriesImage.Source = new UriImageSource
            {
                Uri = new Uri(UrlResources.IMAGE_ACCESSORIES_URL)
            };
        }
    }
}
