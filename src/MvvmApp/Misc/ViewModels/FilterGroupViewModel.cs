/*
 * Wraps one filter group together with the filter picked in it; FilterPageViewModel listens for
 * SelectedFilter changes and reads the selections when filters are applied.
 */
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  public class FilterGroupViewModel : BaseViewModel {
    public FilterGroup FilterGroup { get; private set; }

    private Filter selectedFilter;

    public Filter SelectedFilter {
      get => selectedFilter;
      set {
        selectedFilter = value;
        OnPropertyChanged("SelectedFilter");
      }
    }

    public FilterGroupViewModel(FilterGroup filterGroup) {
      FilterGroup = filterGroup;
    }
  }
}
