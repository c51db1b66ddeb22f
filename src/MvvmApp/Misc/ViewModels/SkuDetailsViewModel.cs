/*
 * Loads one SKU by the id given at construction and turns it into a label-to-value table for
 * display. RefreshModelData ignores calls while busy, fetches the SKU, then builds a new
 * dictionary and assigns it to Specs in one step, so the view gets a single change notification.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
	public class SkuDetailsViewModel : BaseViewModel
	{
        Dictionary<string,string> _Specs;
        ISkuRestService _SkuRestService;
        int _Id;

        public Dictionary<string, string> Specs
        {
            get => _Specs;
            set
            {
                _Specs = value;
                OnPropertyChanged("Specs");
            }
        }

        public SkuDetailsViewModel(int id)
		{
            _Id = id;
            _SkuRestService = new SkuRestService();
        }

        public async Task RefreshModelData()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            var sku = await _SkuRestService.GetSkuAsync(_Id);

            if (sku != null)
            {
                Dictionary<string, string> specs = new Dictionary<string, string>();

                string productNumber = sku.Pn;
                specs.Add(ApplicationResources.PRODUCT_NUMBER, productNumber);
                // A null or non-positive street price keeps "-", since a lifted comparison with
                // null is false; otherwise the price is formatted as currency with de-CH number
                // settings.
                string productPrice = "-";

                if (sku.StreetPrice > 0)
                {
                    CultureInfo swissGerman = new CultureInfo("de-CH", false);
                    NumberFormatInfo swissFrancFormat = swissGerman.NumberFormat;
                    productPrice = sku.StreetPrice?.ToString("C", swissFrancFormat);                    
                }

                specs.Add(ApplicationResources.PRODUCT_PRICE, productPrice);
                // Entries go in as product number, then price, then the SKU's specs ordered by
                // key; Dictionary.Add throws if a spec key equals either label.
                foreach (var spec in sku.Specs.OrderBy(x => x.Key))
                {
                    specs.Add(spec.Key, spec.Value);
                }

                Specs = specs;
            }
            else
            {
                await DisplayConnectionError();
            }

            IsBusy = false;
        }
    }
}
