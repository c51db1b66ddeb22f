/*
 * Shows one technology's details: construction logs analytics, binds the view model to the page
 * and its list, and starts loading items. A tapped row goes to the view model unless a scroll is
 * running, and the back control pops the page.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class TechnologyDetailsPage : ContentPage, IPageLifetime
  {

    Task Initializing { get; set; }
    Task Scrolling { get; set; }

    /// <summary>
    /// True only while a Scrolling task exists and has not finished; a null task counts as not
    /// scrolling.
    /// </summary>
    public bool IsScrolling => Scrolling != null && !Scrolling.IsCompleted && !Scrolling.IsCanceled && !Scrolling.IsFaulted;

    public TechnologyDetailsPage(TechDetailsListViewModel viewModel)
    {
      Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "TechnologyDetailsPage" } });
      Analytics.TrackEvent("Open Tech", new Dictionary<string, string> { { "tech", viewModel.Name } });
      InitializeComponent();
      BindingContext = viewModel;
      techListView.BindingContext = viewModel;
      // SetupPage is not awaited, so the constructor returns before items load; its task is kept
      // in Initializing.
      Initializing = SetupPage();
    }

    public void CleanupPage()
    {

    }

    public async Task SetupPage()
    {
      var model = BindingContext as TechDetailsListViewModel;
      await model.RefreshItems();
      // Sizes the list to its rows at 77 units each, so 3 items give a height of 231.
      techListView.HeightRequest = model.Items.Count * 77;
    }

    void TechListView_ItemTapped(object sender, ItemTappedEventArgs element)
    {
      techListView.SelectedItem = null;
      if (!IsScrolling)
      {
        (BindingContext as TechDetailsListViewModel).SetItem((TechDetailsViewModel)element.Item);
      }
      // Scrolls to the top whether or not the tap was passed on.
      techListView.ScrollToTop(true);
    }

    void NavigateBack_CommandTapped(object sender, System.EventArgs e)
    {
      Navigation.PopAsync();
    }
  }
}
