/*
 * Copies one HighlightItem into bindable properties and turns its link string into a DeepLink that
 * list code can open.
 */
using QualaFen.Portable.MvvmApp.Core;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models.Highlights;
using System;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  /// <summary>
  /// Parses a highlight item from the GO-API to a view model.
  /// </summary>
  public class HighlightViewModel : BaseViewModel {
    private int id;
    private string title;
    private string leadText;
    private string image;
    private int platformId;
    private DeepLink deepLink;
    public int Id {
      get => id;
      set {
        id = value;
        OnPropertyChanged("Id");
      }
    }
    public string Title {
      get => title;
      set {
        title = value;
        OnPropertyChanged("Title");
      }
    }
    public string LeadText {
      get => leadText;
      set {
        leadText = value;
        OnPropertyChanged("LeadText");
      }
    }
    public string Image {
      get => image;
      set {
        image = value;
        OnPropertyChanged("Image");
      }
    }
    public int PlatformId {
      get => platformId;
      set {
        platformId = value;
        OnPropertyChanged("PlatformId");
      }
    }
    public DeepLink DeepLink {
      get => deepLink;
      set {
        deepLink = value;
        OnPropertyChanged("DeepLink");
      }
    }

    public HighlightViewModel(HighlightItem highlightItem) {
      Id = highlightItem.Id;
      Title = highlightItem.Title;
      LeadText = highlightItem.LeadText;
      Image = highlightItem.Image;
      PlatformId = highlightItem.PlatformId;

      // A null link skips parsing and a malformed one is caught, so in both cases DeepLink stays
      // null and the item has no link target. This class raises no change for a visibility flag;
      // views bind to DeepLink itself.
      if (highlightItem.DeepLinkUri != null) {
        try {
          DeepLink = new DeepLink(new Uri(highlightItem.DeepLinkUri));
        } catch (Exception) {
          DeepLink = null;
        }
      }
    }
  }
}
