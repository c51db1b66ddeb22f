/*
 * Loads one news article's details from NewsRestService into bindable properties, a section list
 * and an optional deep link, and opens that link through OpenLinkedPage. DeepLink stays null until
 * LoadNewsDetails completes, so the command does nothing before then.
 */
using QualaFen.Portable.MvvmApp.Core;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.Services.Net;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  public class NewsDetailsViewModel : BaseViewModel {
    private int id;
    private string title;
    private string leadText;
    private string publishedAt;
    private string leadImageUrl;
    private string deepLinkText;
    private DeepLink deepLink;

    public Command OpenLinkedPage { get; }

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

    public string PublishedAt {
      get => publishedAt;
      set {
        publishedAt = value;
        OnPropertyChanged("PublishedAt");
      }
    }

    public string LeadImageUrl {
      get => leadImageUrl;
      set {
        leadImageUrl = value;
        OnPropertyChanged("LeadImageUrl");
      }
    }

    /// <summary>
    /// The setter also raises DeepLinkVisible, which is computed from this value and has no setter.
    /// </summary>
    public DeepLink DeepLink {
      get => deepLink;
      set {
        deepLink = value;
        OnPropertyChanged("DeepLink");
        OnPropertyChanged("DeepLinkVisible");
      }
    }

    public bool DeepLinkVisible {
      get => DeepLink != null;
    }

    public string DeepLinkText {
      get => deepLinkText;
      set {
        deepLinkText = value;
        OnPropertyChanged("DeepLinkText");
      }
    }

    public ObservableCollection<NewsSectionViewModel> NewsSections { get; set; }

    private NewsRestService newsRestService = new NewsRestService();

    public NewsDetailsViewModel() {
      NewsSections = new ObservableCollection<NewsSectionViewModel>();
      OpenLinkedPage = new Command(OpenDeepLink);
    }

    /// <summary>
    /// If the service returns null, no property changes and values from an earlier load stay. A
    /// published string that DateTime.Parse cannot read throws, and the exception surfaces through
    /// the returned task.
    /// </summary>
    public async Task LoadNewsDetails(int newsId) {
      NewsDetails newsDetails = await newsRestService.GetNewsDetails(newsId);

      if (newsDetails != null) {
        Id = newsDetails.Id;
        Title = newsDetails.Title;
        LeadText = newsDetails.LeadText;
        LeadImageUrl = newsDetails.LeadImageUrl;

        // de-CH only shapes the output as the short date pattern; parsing uses the current
        // culture.
        CultureInfo ci = new CultureInfo("de-CH", false);
        DateTimeFormatInfo dtfi = ci.DateTimeFormat;
        PublishedAt = DateTime.Parse(newsDetails.PublishedAt).ToString("d", dtfi);

        // Clearing first keeps a repeated load from appending a second copy of the sections.
        NewsSections.Clear();
        if (newsDetails.NewsSections != null && newsDetails.NewsSections.Count > 0) {
          newsDetails.NewsSections.ForEach(item => {
            NewsSections.Add(new NewsSectionViewModel(item));
          });
        }

        DeepLinkText = newsDetails.DeepLinkText;

        // new Uri throws on a null or malformed string, and the catch leaves DeepLink null, which
        // hides the link.
        try {
          DeepLink = new DeepLink(new Uri(newsDetails.DeepLinkUri));
        } catch (Exception) {
          DeepLink = null;
        }
      }
    }

    /// <summary>
    /// External links open through Device.OpenUri; internal ones push the page GetPage returns, and
    /// only when it returns one.
    /// </summary>
    public async void OpenDeepLink() {
      if (DeepLink != null) {
        if (DeepLink.IsExternal) {
          Device.OpenUri(DeepLink.LinkUri);
        } else {
          var page = DeepLink.GetPage();
          if (page != null)
            await Navigation.PushAsync(page);
        }
      }
    }
  }
}
