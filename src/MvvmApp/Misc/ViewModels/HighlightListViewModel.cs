/*
 * Loads highlight items from HighlightRestService into HighlightViewModel rows and opens a row's
 * deep link when OpenDetailsCommand runs with it.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models.Highlights;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  public class HighlightListViewModel : BaseListViewModel<HighlightViewModel> {
    private HighlightRestService highlightsService = new HighlightRestService();
    public Command OpenDetailsCommand { get; set; }

    public HighlightListViewModel() {
      OpenDetailsCommand = new Command<HighlightViewModel>(OpenDetails);
    }

    /// <summary>
    /// An item without a DeepLink does nothing; external links open through the system, and
    /// internal ones push the page GetPage returns, if any.
    /// </summary>
    private async void OpenDetails(HighlightViewModel selectedHighlightItem) {
      if (selectedHighlightItem.DeepLink != null) {
        if (selectedHighlightItem.DeepLink.IsExternal) {
          Device.OpenUri(selectedHighlightItem.DeepLink.LinkUri);
        }
        else {
          var page = selectedHighlightItem.DeepLink.GetPage();
          if (page != null)
            await Navigation.PushAsync(page);
        }
      }
    }

    /// <summary>
    /// A null service result yields an empty list, and no error is shown.
    /// </summary>
    protected override async Task<List<HighlightViewModel>> LoadItemsAsync() {
      var popularHighlights = await highlightsService.GetHighlightsAsync();

      List<HighlightViewModel> highlightList = new List<HighlightViewModel>();

      if (popularHighlights != null) {
        popularHighlights.Items.ForEach(item => {
          highlightList.Add(new HighlightViewModel(item));
        });
      }

      return highlightList;
    }
  }
}
