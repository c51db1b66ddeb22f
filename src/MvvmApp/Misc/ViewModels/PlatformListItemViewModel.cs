/*
 * Represents one platform row and the three places it can lead to: its SKU list, its accessory
 * categories or its details page. The constructor copies the list item through notifying setters
 * and creates the commands. FilterContext starts as a new filter, but PlatformListViewModel
 * replaces it with its own, so the details page opened from here inherits that filter.
 */
using System;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class PlatformListItemViewModel
        : BaseViewModel
    {
        private int id;
        private string name = "";
        private string claim = "";
        private string previewImage = "";

        public PlatformListItemViewModel(PlatformListItem item)
        {
            Id = item.Id;
            Name = item.Name;
            Claim = item.Claim;
            PreviewImage = item.PreviewImage;
            FilterContext = new PlatformFilter();
            OpenSkusCommand = new Command(OpenSkus);
            OpenAccessoriesCommand = new Command(OpenAccessories);
            OpenDetailsCommand = new Command(OpenDetails);
        }

        public Command OpenSkusCommand { get; }
        public Command OpenAccessoriesCommand { get; }
        public Command OpenDetailsCommand { get; }

        public EducationType EducationType { get; set; }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Claim
        {
            get => claim;
            set
            {
                claim = value;
                OnPropertyChanged("Claim");
            }
        }

        public string PreviewImage
        {
            get => previewImage;
            set
            {
                previewImage = value;
                OnPropertyChanged("PreviewImage");
            }
        }

        public PlatformFilter FilterContext { get; set; }

        private async void OpenAccessories()
        {
            await Navigation.PushAsync(new AccessoryCategoriesPage(new CategoriesViewModel(Id, Name)));
        }

        /// <summary>
        /// Builds the SKU list from Id and Name alone; no filter value is passed, unlike OpenSkus
        /// on the details page.
        /// </summary>
        private async void OpenSkus()
        {
            await Navigation.PushAsync(new SkuListPage(new SkuListViewModel(Id, Name)));
        }

        /// <summary>
        /// Passing the FilterContext object itself, not a copy, makes the details page and this row
        /// share one filter, so the SKU list opened there uses the same education filter.
        /// </summary>
        private async void OpenDetails()
        {
            var viewModel = new PlatformDetailsViewModel(Id, Name)
            {
                FilterContext = FilterContext
            };

            await Navigation.PushAsync(new PlatformDetailsPage(viewModel));
        }
    }
}
