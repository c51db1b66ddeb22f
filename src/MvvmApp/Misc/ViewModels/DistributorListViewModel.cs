/*
 * Fetches distributors from a REST service and exposes them as list-item view models in an
 * observable collection that a view can bind to. The constructor creates the collection.
 * GetDistributorsAsync then awaits the service and copies each Distributor field by field into a
 * new item, which it appends.
 */
using System.Collections.ObjectModel;
using System.Linq;
using QualaFen.Portable.Infrastructure.Services.Entities.Distributor;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class DistributorListViewModel : BaseViewModel
    {
        #region Fields

        readonly DistributorRestService distributorRestService = new DistributorRestService();

        #endregion

        #region Properties

        /// <summary>
        /// The collection is created once in the constructor and filled by GetDistributorsAsync, so
        /// a view can bind to it before any data arrives.
        /// </summary>
        public ObservableCollection<DistributorListItemViewModel> DistributorItems { get; set; }

        #endregion

        #region Constructor

        public DistributorListViewModel()
        {
            DistributorItems = new ObservableCollection<DistributorListItemViewModel>();
        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers. It appends without clearing, so a
        /// second call adds the items again.
        /// </summary>
        async public void GetDistributorsAsync()
        {
            ResultList<Distributor> distributors = await distributorRestService.GetDistributorsDetailsAsync();

            // A null result leaves the collection unchanged.
            if (distributors != null)
            {
                distributors.Items.ForEach(distributor =>
                {
                    // Items are added one at a time, so the collection raises a change
                    // notification for each distributor.
                    DistributorItems.Add(new DistributorListItemViewModel {
                        Id = distributor.Id,
                        ShortName = distributor.ShortName,
                        Name = distributor.Name,
                        Address = distributor.Address,
                        LogoUrl = distributor.LogoUrl,
                        Zip = distributor.Zip,
                        City = distributor.City,
                        PhoneNr = distributor.PhoneNr,
                        FaxNr = distributor.FaxNr,
                        Website = distributor.Website,
                        Email = distributor.Email
                    });
                });
            }
        }

        #endregion
    }
}
