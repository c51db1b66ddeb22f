/*
 * Fills one shared collection of promoted items, from either the current day deal or the garage
 * sale, and exposes a title and state flags for binding. LoadCurrentPromotionAndPromotionSkusAsync
 * sets a default title and fetches the current deal. Only when a name comes back does it rewrite
 * the title with the end date and load that deal's items. LoadGarageSalesSkusAsync sets its own
 * title and loads garage sale items into the same collection. Neither path clears PromotedSkuItems
 * first, so new items are appended to whatever is already there.
 */
using System;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.Models;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.ViewModels;
using System.Globalization;
using System.Collections.ObjectModel;
using Xamarin.Auth;


namespace QualaFen.Portable.ViewModels
{
	public class PromotionViewModel : BaseViewModel
    {
		public string PromotionName
		{
			get { return promotionName; }
			set
			{
				promotionName = value;
				OnPropertyChanged("PromotionName");
			}
		}
		public string PromotionValidUntil
		{
			get { return promotionValidUntil; }
			set
			{
				promotionValidUntil = value;
				OnPropertyChanged("PromotionValidUntil");
			}
		}

		public string PromotionTitle
		{
			get { return promotionTitle; }
			set
			{
				promotionTitle = value;
				OnPropertyChanged("PromotionTitle");
			}
		}

		public bool PromotionsIsEmpty
		{
			get
			{
				// Computed on each read rather than stored, so a change notice has to be raised by
				// hand after the collection or busy state changes.
				return !IsBusy && (PromotedSkuItems.Count == 0);
			}
		}

		public bool PromotionsHasValues
		{
			get
			{
				return !PromotionsIsEmpty;
			}
		}

		public int NumberOfPromotedSkuItems
		{
			get
			{
				return PromotedSkuItems.Count;
			}
		}

		public ObservableCollection<SkuListItemViewModel> PromotedSkuItems { get; set; }

		private string promotionName, promotionValidUntil, promotionTitle;
        QualaFen.Portable.Services.Net.PromotionRestService promotionRestService = new Services.Net.PromotionRestService();

		public PromotionViewModel()
		{
			PromotedSkuItems = new ObservableCollection<SkuListItemViewModel>();
		}

		public async Task LoadCurrentPromotionAndPromotionSkusAsync()
		{
			PromotionTitle = ApplicationResources.DAYDEAL;
			await GetCurrentDaydealAsync();
			if (!string.IsNullOrEmpty(PromotionName))
			{
				// Joins the name, the localized word for "until" and the formatted date, separated
				// by single spaces.
				PromotionTitle = PromotionName + " " + ApplicationResources.UNTIL + " " + PromotionValidUntil;
				await GetPromotedSkuListAsync(PromotionName);
			}
		}

		public async Task LoadGarageSalesSkusAsync()
		{
			PromotionTitle = ApplicationResources.PAGE_TAG_GARAGE_SALE;
			await GetGarageSaleSkuListAsync();
		}




		protected async Task GetCurrentDaydealAsync()
		{
			var item = await promotionRestService.GetCurrentDaydeal();
			// If the returned name is null or empty, the name and date keep their earlier values,
			// and the caller keeps the default title.
			if (!string.IsNullOrEmpty(item.Name))
			{
				PromotionName = item.Name;
				// DateTime.Parse reads ValidUntil using the current culture, and the result is
				// written with the de-CH culture's short date pattern.
				var culture = new CultureInfo("de-CH", false);
				var dateTimeFormat = culture.DateTimeFormat;
				PromotionValidUntil = DateTime.Parse(item.ValidUntil).ToString("d", dateTimeFormat);
			}
		}

		protected async Task GetPromotedSkuListAsync(string promotionName)
		{
			var resultList = await promotionRestService.GetDaydealSkuList(promotionName);
			resultList.Items.ForEach((item) => PromotedSkuItems.Add(new SkuListItemViewModel(item) { ShowPlatformInfo = true }));
			// The derived flags do not notify by themselves, so each is raised after the items
			// have been added.
			OnPropertyChanged("PromotionsIsEmpty");
			OnPropertyChanged("PromotionsHasValues");
			OnPropertyChanged("NumberOfPromotedSkuItems");
		}

		protected async Task GetGarageSaleSkuListAsync()
		{
			var resultList = await promotionRestService.GetGarageSaleSkuList();
			resultList.Items.ForEach((item) => PromotedSkuItems.Add(new SkuListItemViewModel(item) { ShowPlatformInfo = true }));
			OnPropertyChanged("PromotionsIsEmpty");
			OnPropertyChanged("PromotionsHasValues");
		}

	}
}
