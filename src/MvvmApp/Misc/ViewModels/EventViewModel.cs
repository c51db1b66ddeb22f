/*
 * Turns one Event model into display strings for a list row and opens the event's detail page for
 * its Id. Both dates are read with DateTime.Parse and formatted with de-CH, so a date string that
 * cannot be parsed makes the constructor throw.
 */
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Views;
using System;
using System.Globalization;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  /// <summary>
  /// Parses an event item from the GO-API to a view model.
  /// </summary>
  public class EventViewModel : BaseViewModel {
    private int id;
    private string title;
    private string leadText;
    private string leadImageUrl;
    private string publishedAt;
    private string eventDate;
    private string eventLocation;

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
    public string LeadImageUrl {
      get => leadImageUrl;
      set {
        leadImageUrl = value;
        OnPropertyChanged("LeadImageUrl");
      }
    }
    public string PublishedAt {
      get => publishedAt;
      set {
        publishedAt = value;
        OnPropertyChanged("PublishedAt");
      }
    }
    public string EventDate {
      get => eventDate;
      set {
        eventDate = value;
        OnPropertyChanged("EventDate");
      }
    }
    public string EventLocation {
      get => eventLocation;
      set {
        eventLocation = value;
        OnPropertyChanged("EventLocation");
      }
    }

    /// <summary>
    /// All values are set once here, before any binding can subscribe, so the setters'
    /// notifications reach no listener.
    /// </summary>
    public EventViewModel(Event eventModel) {
      Id = eventModel.Id;
      Title = eventModel.Title;
      LeadText = eventModel.LeadText;
      LeadImageUrl = eventModel.LeadImageUrl;

      CultureInfo ci = new CultureInfo("de-CH", false);
      DateTimeFormatInfo dtfi = ci.DateTimeFormat;
      // Uses the de-CH short date pattern, with day, month and year joined by dots.
      PublishedAt = DateTime.Parse(eventModel.PublishedAt).ToString("d", dtfi);

      // Only the start is shown; "dd. MMM. yyyy" gives a two-digit day, the abbreviated month name
      // and a four-digit year.
      EventDate = DateTime.Parse(eventModel.EventStartDateTime).ToString("dd. MMM. yyyy", dtfi);
      EventLocation = eventModel.EventLocation;
    }

    /// <summary>
    /// Only the Id is passed to EventDetailsPage, so none of the strings held here reach the detail
    /// page.
    /// </summary>
    public async void NavigateToEventDetails() {
		await Navigation.PushAsync(new EventDetailsPage(Id));
    }
  }
}
