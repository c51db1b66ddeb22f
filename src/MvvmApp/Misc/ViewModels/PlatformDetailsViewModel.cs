/*
 * Holds the bindable details of one platform and the actions its page offers. It is built from an
 * id and name or from a list item, then RefreshModelData loads the platform by Id and hands it to
 * UpdateFromModel, which fills every property. The three commands open the accessories page, open
 * the SKU list filtered through the shared FilterContext, or open the quick-spec address, the last
 * enabled only while that address is valid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.ViewModels.Accessories;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class PlatformDetailsViewModel
        : BaseViewModel
    {
        private readonly PlatformDetails _Model;
        private string _Claim;
        private HtmlWebViewSource _Description;
        private List<string> _Features;
        private int _Id;
        private ObservableCollection<MediaFile> _MediaFiles;
        private string _Name;
        private PlatformRestService _PlatformStore;
        private Uri _QuickSpecsUrl;

        /// <summary>
        /// Every constructor chains here, so commands, filter, service and media collection exist
        /// before Id or Name is set.
        /// </summary>
        public PlatformDetailsViewModel()
        {
            OpenAccessoriesCommand = new Command(OpenAccessories);
            OpenSkusCommand = new Command(OpenSkus);
            // The can-execute check is only re-read when ChangeCanExecute is called, which happens
            // after each quick-spec address is read, valid or not.
            DownloadQuickspecsCommand = new Command(DownloadQuickspecs, () => QuickSpecsUrl != null);
            FilterContext = new PlatformFilter();

            _PlatformStore = new PlatformRestService();
            _Model = new PlatformDetails();
            _MediaFiles = new ObservableCollection<MediaFile>();
            _Name = "";
        }

        /// <summary>
        /// Only Id is needed for loading; Name is shown until UpdateFromModel replaces it with the
        /// server's value.
        /// </summary>
        public PlatformDetailsViewModel(int id, string name) : this()
        {
            Id = id;
            Name = name;
        }

        public PlatformDetailsViewModel(PlatformListItem listItem) : this(listItem.Id, listItem.Name)
        {
        }

        public string Claim
        {
            get => _Claim;
            set
            {
                _Claim = value;
                OnPropertyChanged("Claim");
            }
        }

        public HtmlWebViewSource Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        public Command DownloadQuickspecsCommand { get; }

        public List<string> Features
        {
            get => _Features;
            set
            {
                _Features = value;
                OnPropertyChanged("Features");
            }
        }

        public int Id
        {
            get => _Id;
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        public ObservableCollection<MediaFile> MediaFiles
        {
            get => _MediaFiles;
            set
            {
                _MediaFiles = value;
                OnPropertyChanged("MediaFiles");
            }
        }

        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public PlatformFilter FilterContext { get; set; }

        public Command OpenAccessoriesCommand { get; }

        public Command OpenSkusCommand { get; }

        public Uri QuickSpecsUrl
        {
            get => _QuickSpecsUrl;
            set
            {
                _QuickSpecsUrl = value;
                OnPropertyChanged("QuickSpecsUrl");
            }
        }

        /// <summary>
        /// The IsBusy check drops a call made while another is still loading. A null result keeps
        /// the current values and shows no error.
        /// </summary>
        public async Task RefreshModelData()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            var platform = await _PlatformStore.GetPlatformDetails(Id);

            if (platform != null)
            {
                UpdateFromModel(platform);
            }

            IsBusy = false;
        }

        public void UpdateFromModel(PlatformDetails model)
        {
            Id = model.Id;
            Name = model.Name;
            Claim = model.Claim;
            Features = model.Features;
            Description = new HtmlWebViewSource {Html = model.Description};

            // The same collection instance is cleared and refilled rather than replaced, so views
            // already bound to MediaFiles see the change through its collection notifications.
            MediaFiles.Clear();

            if (model.MediaFiles != null)
            {
                // Sort works in place on the model's own list using MediaFile's default
                // comparison, so the passed-in model is reordered too.
                model.MediaFiles.Sort();
                model.MediaFiles.ForEach(item => MediaFiles.Add(item));
            }

            // new Uri throws on a null, empty, malformed or relative address; each such case ends
            // with QuickSpecsUrl null, which disables the download command.
            try
            {
                QuickSpecsUrl = new Uri(model.QuickSpecsUrl);
                DownloadQuickspecsCommand.ChangeCanExecute();
            }
            catch (Exception)
            {
                QuickSpecsUrl = null;
                DownloadQuickspecsCommand.ChangeCanExecute();
            }
        }

        private void DownloadQuickspecs()
        {
            Device.OpenUri(QuickSpecsUrl);
        }

        private async void OpenAccessories()
        {
            await Navigation.PushAsync(new AccessoryCategoriesPage(new CategoriesViewModel(Id, Name)));
        }

        /// <summary>
        /// The SKU list starts with the education filter of FilterContext, which is the same object
        /// the platform list used when this view model was opened from a list row.
        /// </summary>
        private async void OpenSkus()
        {
            await Navigation.PushAsync(new SkuListPage(new SkuListViewModel(Id, Name)
            {
                EducationType = FilterContext.EducationFilter
            }));
        }
    }
}
