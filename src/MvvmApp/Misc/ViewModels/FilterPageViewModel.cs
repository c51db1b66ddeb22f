/*
 * Drives a filter screen: it loads a map from family names to filter groups, lets the user pick a
 * family, shows that family's groups, and opens a results page with the chosen filters.
 * LoadFilterGroups must finish before SelectFamily, which looks up the chosen name in
 * FamilyFilters. SelectFamily rebuilds Filters and re-subscribes to each group's PropertyChanged,
 * so picking a filter in any group hides the hint. Message and HasMessage together carry the hint,
 * load errors and navigation errors.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Catalog.SearchForproductsAndOtherItems.Views;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  public class FilterPageViewModel : BaseViewModel {
    ISearchFilterRestService service;
    private Dictionary<string, List<FilterGroup>> familyFilters;
    private string selectedFamily;
    private List<FilterGroupViewModel> filters;
    private List<string> families;
    private bool hasMessage;
    private string message = ApplicationResources.SKU_FILTER_PAGE_MESSAGE;

    public Command SelectFamilyCommand { get; }

    public Command ApplyFilterCommand { get; }

    /// <summary>
    /// A service passed in replaces the default SearchFilterRestService, so any
    /// ISearchFilterRestService can be supplied.
    /// </summary>
    public FilterPageViewModel(ISearchFilterRestService service = null) {
      SelectFamilyCommand = new Command<string>(SelectFamily);
      ApplyFilterCommand = new Command(ApplyFilter);

      this.service = (service != null) ? service : new SearchFilterRestService();
    }

    /// <summary>
    /// IsBusy is reset after the try/catch, so it returns to false on success, on a null result and
    /// on an exception alike. A null result keeps the earlier FamilyFilters and Families.
    /// </summary>
    public async Task LoadFilterGroups() {
      IsBusy = true;

      try {
        var familyFilters = await service.GetSearchFilters();

        if (familyFilters != null) {
          HasMessage = false;
          FamilyFilters = familyFilters;
          // Families lists the dictionary keys in ascending string order.
          Families = familyFilters.Keys.ToList();
          Families.Sort();

          HasMessage = true;
          Message = ApplicationResources.SKU_FILTER_PAGE_MESSAGE;
        } else {
          Message = ApplicationResources.SKU_FILTER_PAGE_LOAD_ERROR;
          HasMessage = true;
        }
      } catch (Exception e) {
        // The message shows the full exception text.
        Message = string.Format("Error whilte loading filters: {0}", e);
        HasMessage = true;
      }

      IsBusy = false;
    }

    /// <summary>
    /// Detaches the handler from the current groups before Filters is replaced, so groups that are
    /// no longer shown stop changing Message.
    /// </summary>
    private void UnregisterListeners() {
      if (Filters == null) {
        return;
      }

      foreach (var filterGroup in Filters) {
        filterGroup.PropertyChanged -= FilterGroup_PropertyChanged;
      }
    }

    private void RegisterListeners() {
      if (Filters == null) {
        return;
      }

      foreach (var filterGroup in Filters) {
        filterGroup.PropertyChanged += FilterGroup_PropertyChanged;
      }
    }

    /// <summary>
    /// Only a non-null SelectedFilter hides the hint; clearing a selection leaves the message as it
    /// is.
    /// </summary>
    private void FilterGroup_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      FilterGroupViewModel group = sender as FilterGroupViewModel;

      if (group == null) {
        return;
      }

      switch (e.PropertyName) {
        case "SelectedFilter": {
          if (group.SelectedFilter != null) {
            HasMessage = false;
            Message = "";
          }
          break;
        }
        default:
          break;
      }
    }

    public void SelectFamily(string family) {
      // Must run while Filters still holds the old groups, before they are replaced below.
      UnregisterListeners();

      Message = ApplicationResources.SKU_FILTER_PAGE_MESSAGE;
      HasMessage = true;

      SelectedFamily = family;
      // Throws KeyNotFoundException when the family is not a key. Groups are ordered ascending by
      // Sort.
      Filters = FamilyFilters[family]
        .OrderBy(f => f.Sort)
        .Select(filterGroup => new FilterGroupViewModel(filterGroup)).ToList();

      RegisterListeners();
    }

    public Dictionary<string, List<FilterGroup>> FamilyFilters {
      get => familyFilters;
      set {
        familyFilters = value;
        OnPropertyChanged("FamilyFilters");
      }
    }

    public string SelectedFamily {
      get => selectedFamily;
      set {
        selectedFamily = value;
        OnPropertyChanged("SelectedFamily");
        OnPropertyChanged("ButtonEnabled");
      }
    }

    public List<FilterGroupViewModel> Filters {
      get => filters;
      set {
        filters = value;
        OnPropertyChanged("Filters");
      }
    }

    /// <summary>
    /// Depends on SelectedFamily, whose setter raises this property's change.
    /// </summary>
    public bool ButtonEnabled {
      get => !string.IsNullOrEmpty(SelectedFamily);
    }

    public List<string> Families {
      get => families;
      set {
        families = value;
        OnPropertyChanged("Families");
      }
    }

    public string Message {
      get => message;
      set {
        message = value;
        OnPropertyChanged("Message");
      }
    }

    public bool HasMessage {
      get => hasMessage;
      set {
        hasMessage = value;
        OnPropertyChanged("HasMessage");
      }
    }

    /// <summary>
    /// activeFilters is a deferred query: Count() runs it once, and the results page receives the
    /// query itself rather than a list. Filters must already be set by SelectFamily.
    /// </summary>
    public void ApplyFilter() {
      var activeFilters = Filters.Where(f => f.SelectedFilter != null).Select(f => f.SelectedFilter);

      // With no selection, the hint is shown again and no navigation happens.
      if (activeFilters.Count() == 0) {
        HasMessage = true;
        Message = ApplicationResources.SKU_FILTER_PAGE_MESSAGE;
      } else {
        // PushAsync is not awaited, so this catch handles exceptions raised while the results page
        // is built.
        try {
          FilterResultsPage page = new FilterResultsPage(activeFilters, SelectedFamily);
          Navigation.PushAsync(page);
        } catch (Exception e) {
          HasMessage = true;
          Message = ApplicationResources.SKU_FILTER_PAGE_OPEN_RESULTS_ERROR;
          System.Console.WriteLine("Error while opening result page: " + e.Message);
        }
      }
    }
  }
}
