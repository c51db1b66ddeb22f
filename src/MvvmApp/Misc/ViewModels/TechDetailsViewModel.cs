/*
 * Presents one technology's text and media, taken from a TechnologyDetails instance, and through
 * OpenProductsCommand opens a list of platforms for that technology. The constructor copies the
 * fields only once, so later changes to Item do not refresh Name, Description, ShortDescription or
 * MediaFile.
 */
using System;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.Technologies;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class TechDetailsViewModel : BaseViewModel
    {
        private TechnologyDetails item = null;
        private string name = null;
        private string description = null;
        private string short_description = null;
        private MediaFile mediaFile = null;

        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        public string ShortDescription
        {
            get { return this.short_description; }
            set
            {
                this.short_description = value;
                this.OnPropertyChanged("ShortDescription");
            }
        }

        public MediaFile MediaFile
        {
            get { return this.mediaFile; }
            set
            {
                this.mediaFile = value;
                this.OnPropertyChanged("MediaFile");
            }
        }


        public Command OpenProductsCommand { get; }

        public TechnologyDetails Item
        {
            get { return this.item; }
            set
            {
                this.item = value;
                this.OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// item must not be null, because its members are read straight away.
        /// </summary>
        public TechDetailsViewModel(TechnologyDetails item)
        {
            this.Item = item;
            this.Name = item.Name;
            this.Description = item.Description;
            this.ShortDescription = item.ShortDescription;
            this.MediaFile = item.MediaFile;

            this.OpenProductsCommand = new Command(this.OpenProducts);
        }

        /// <summary>
        /// Runs as async void from the Command, so no caller awaits the navigation or sees its
        /// exceptions.
        /// </summary>
        private async void OpenProducts()
        {
            // The platform list view model is built from the technology's Name alone.
            PlatformListPage platformListPage = new PlatformListPage(new PlatformListViewModel(this.Name));
            // A title the page already has is kept. A blank title is filled in only when Name is
            // not blank, giving the products-with label, a space and the name.
            if (string.IsNullOrWhiteSpace(platformListPage.Title))
            {
                if (!string.IsNullOrWhiteSpace(this.Name))
                {
                    platformListPage.Title = ApplicationResources.PAGE_TAG_PRODUCTS_WITH + " " + this.Name;
                }
            }
            await this.Navigation.PushAsync(platformListPage);
        }
    }
}
