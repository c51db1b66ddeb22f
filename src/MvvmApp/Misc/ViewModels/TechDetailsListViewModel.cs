/*
 * Loads the technologies of one category and lets the user step through them one at a time through
 * CurrentItem. LoadItemsAsync builds a TechDetailsViewModel for each technology and can preselect
 * the one whose Id equals OnLoadShowItem. When the base raises ItemsLoaded, OnItemsLoaded falls
 * back to the first item if nothing was chosen. NextItem and PreviousItem wrap around both ends of
 * Items, and the two commands call them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Models.Technologies;
using Xamarin.Forms;
using QualaFen.Portable.Infrastructure.Services.Net;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class TechDetailsListViewModel : BaseListViewModel<TechDetailsViewModel>
    {
        /// <summary>
        /// Id of the technology to show first; set it before loading. Its default of 0 also matches
        /// an item whose Id is 0.
        /// </summary>
        public int OnLoadShowItem { get; set; }

        private int CategroyId { get; set; }

        private string name = null;
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private string furtherTechnologyFeatures = null;
        public string FurtherTechnologyFeatures
        {
            get { return this.furtherTechnologyFeatures; }
            set
            {
                this.furtherTechnologyFeatures = value;
                this.OnPropertyChanged("FurtherTechnologyFeatures");
            }
        }

        private TechDetailsViewModel currentItem;
        public TechDetailsViewModel CurrentItem
        {
            get { return this.currentItem; }
            set
            {
                this.currentItem = value;
                this.OnPropertyChanged("CurrentItem");
            }
        }

        public Command NextItemCommand { get; }
        public Command PreviousItemCommand { get; }
        public Command<TechDetailsViewModel> ShowItemCommand { get; }

        TechnologyRestService techRestService = new TechnologyRestService();

        public TechDetailsListViewModel(int categoryId, string name)
        {
            this.CategroyId = categoryId;
            this.Name = name;
            // Subscribed once here, so the first-item fallback runs each time the base raises
            // ItemsLoaded.
            this.ItemsLoaded += this.OnItemsLoaded;

            this.NextItemCommand = new Command(this.NextItem);
            this.PreviousItemCommand = new Command(this.PreviousItem);
            // Formatted once from the name passed in; setting Name later leaves this text
            // unchanged.
            this.FurtherTechnologyFeatures = string.Format(ApplicationResources.PAGE_TAG_TECHNOLOGY_FEATURES, this.Name);
        }

        private void OnItemsLoaded()
        {
            if (this.Items.Count > 0 && this.CurrentItem == null)
            {
                this.CurrentItem = this.Items[0];
            }
        }

        protected override async Task<List<TechDetailsViewModel>> LoadItemsAsync()
        {
            ResultList<TechnologyDetails> result = await techRestService.GetTechnologiesAsync(this.CategroyId);

            List<TechDetailsViewModel> items = new List<TechDetailsViewModel>();
            if (result != null)
            {
                result.Items.ForEach((TechnologyDetails item) =>
                {
                    TechDetailsViewModel viewModel = new TechDetailsViewModel(item);
                    // When ids repeat, the last matching item wins, because each match overwrites
                    // CurrentItem.
                    if (this.OnLoadShowItem == item.Id)
                    {
                        this.CurrentItem = viewModel;
                    }
                    items.Add(viewModel);
                });
            }
            else
            {
                // After a failed fetch the user sees the connection error, and the list loads
                // empty.
                await this.DisplayConnectionError();
            }
            return items;
        }

        public void NextItem()
        {
            // With three items and the current one at index 2, this gives 3, which equals Count
            // and wraps to 0. A CurrentItem not found in Items gives -1 + 1 = 0, the first item.
            // The Count check keeps an empty list from being indexed.
            int newIndex = this.Items.IndexOf(this.CurrentItem) + 1;
            if (this.Items.Count == newIndex) { newIndex = 0; };
            if (this.Items.Count > 0)
            {
                this.CurrentItem = this.Items[newIndex];
            }
        }

        public void PreviousItem()
        {
            // With three items, index 0 gives -1 and wraps to 2; a CurrentItem not found in Items
            // gives -2, which also wraps to the last item.
            int newIndex = this.Items.IndexOf(this.CurrentItem) - 1;
            if (newIndex < 0) { newIndex = this.Items.Count - 1; };
            if (this.Items.Count > 0)
            {
                this.CurrentItem = this.Items[newIndex];
            }
        }

        public void SetItem(TechDetailsViewModel item)
        {
            this.CurrentItem = item;
        }
    }
}
