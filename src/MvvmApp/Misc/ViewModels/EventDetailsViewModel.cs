/*
 * Loads one event's details from EventRestService into bindable properties and lets the user add
 * the event to a device calendar or follow its deep link. LoadEventDetails must run before
 * AddEventToCalendar, because the calendar entry is built from the private EventTitle,
 * EventStartDateTime, EventEndDateTime and EventNotes values that only it fills. Adding an event
 * checks permission, finds or creates the target calendar, writes the event and then shows a timed
 * notice through ShowEventAddedToCalendarInfo. OpenLinkedPage either opens the deep link outside
 * the app or pushes the page it resolves to.
 */
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
using Calendar = Plugin.Calendars.Abstractions.Calendar;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  public class EventDetailsViewModel : BaseViewModel {
    private int id;
    private string title;
    private string leadText;
    private string publishedAt;
    private string leadImageUrl;
    private string deepLinkText;
    private string eventLocation;
    private string eventDate;
    private DeepLink deepLink;
    private bool showEventAddedToCalendarInfo;
    public Command AddEventToCalendar { get; }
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
    /// The setter also raises DeepLinkVisible, which has no setter of its own and is computed from
    /// this value.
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

    public string EventLocation {
      get => eventLocation;
      set {
        eventLocation = value;
        OnPropertyChanged("EventLocation");
      }
    }

    public string EventDate {
      get => eventDate;
      set {
        eventDate = value;
        OnPropertyChanged("EventDate");
      }
    }

    /// <summary>
    /// These values are not bound to the view; they keep the raw title and notes and the parsed
    /// start and end for building the calendar entry.
    /// </summary>
    private string EventTitle { get; set; }
    private DateTime EventStartDateTime { get; set; }

    private DateTime EventEndDateTime { get; set; }

    private string EventNotes { get; set; }

    public ObservableCollection<NewsSectionViewModel> NewsSections { get; set; }

    public bool ShowEventAddedToCalendarInfo {
      get => showEventAddedToCalendarInfo;
      set {
        showEventAddedToCalendarInfo = value;
        OnPropertyChanged("ShowEventAddedToCalendarInfo");
      }
    }

    private EventRestService eventRestService = new EventRestService();

    public EventDetailsViewModel() {
      NewsSections = new ObservableCollection<NewsSectionViewModel>();
      AddEventToCalendar = new Command(AddEventToCalendarAsync);
      // The field is set directly, so no change notification is raised during construction.
      showEventAddedToCalendarInfo = false;
      OpenLinkedPage = new Command(OpenDeepLink);
    }

    /// <summary>
    /// If the service returns null, the method returns without touching any property, so values
    /// from an earlier load stay. A published or start string that DateTime.Parse cannot read
    /// throws, and the exception surfaces through the returned task.
    /// </summary>
    public async Task LoadEventDetails(int eventId) {
      EventDetails eventDetails = await eventRestService.GetEventDetails(eventId);
      if (eventDetails != null) {
        Id = eventDetails.Id;
        Title = eventDetails.Title;
        LeadText = eventDetails.LeadText;
        LeadImageUrl = eventDetails.LeadImageUrl;

        // de-CH is used only to format output, and DateTime.Parse reads the incoming strings with
        // the current culture. "d" gives the de-CH short date pattern, with day, month and year
        // separated by dots.
        CultureInfo ci = new CultureInfo("de-CH", false);
        DateTimeFormatInfo dtfi = ci.DateTimeFormat;
        PublishedAt = DateTime.Parse(eventDetails.PublishedAt).ToString("d", dtfi);

        EventTitle = eventDetails.EventTitle;
        EventStartDateTime = DateTime.Parse(eventDetails.EventStartDateTime);
        // An empty or missing end time gives a zero-length event whose end equals its start, so
        // the calendar entry still has a range.
        if (string.IsNullOrEmpty(eventDetails.EventEndDateTime))
          EventEndDateTime = EventStartDateTime;
        else
          EventEndDateTime = DateTime.Parse(eventDetails.EventEndDateTime);
        EventLocation = eventDetails.EventLocation;

        // Parses the start string a second time for display; "dd. MMM. yyyy" gives a two-digit
        // day, the abbreviated de-CH month name and a four-digit year.
        EventDate = DateTime.Parse(eventDetails.EventStartDateTime).ToString("dd. MMM. yyyy", dtfi);
        EventNotes = eventDetails.EventNotes;

        // Clearing first keeps a repeated load from appending a second copy of the sections.
        NewsSections.Clear();
        if (eventDetails.NewsSections != null && eventDetails.NewsSections.Count > 0) {
          eventDetails.NewsSections.ForEach(item => {
            NewsSections.Add(new NewsSectionViewModel(item));
          });
        }

        DeepLinkText = eventDetails.DeepLinkText;

        // new Uri throws on a null or malformed string; catching it leaves DeepLink null, which
        // hides the link through DeepLinkVisible.
        try {
          DeepLink = new DeepLink(new Uri(eventDetails.DeepLinkUri));
        } catch (Exception) {
          DeepLink = null;
        }
      }
    }

    /// <summary>
    /// Runs as async void from the AddEventToCalendar command, so the caller does not wait for it.
    /// Without calendar permission it stops silently. The target is the calendar with the fixed
    /// name; when none is listed, CreateCalendarAsync supplies one, and if that returns null no
    /// event is written and no notice appears.
    /// </summary>
    async void AddEventToCalendarAsync() {
      if (!await CheckPermissionsForCalendarAsync()) {
        return;
      }

      var calendar = ((List<Calendar>)await CrossCalendars.Current.GetCalendarsAsync()).Find(cal => cal.Name == "my IXVEVO Calendar");

      if (calendar == null) {
        calendar = await CreateCalendarAsync("my IXVEVO Calendar");
      }

      if (calendar != null) {
        // The event carries a single reminder built with default values.
        var calendarEvent = new CalendarEvent {
          Name = EventTitle,
          Start = EventStartDateTime,
          End = EventEndDateTime,
          Location = EventLocation,
          Description = EventNotes,
          Reminders = new List<CalendarEventReminder> { new CalendarEventReminder() }
        };

        await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, calendarEvent);
        NotifyAboutAddingEventToCalendar();
      }
    }

    /// <summary>
    /// Shows the "added" notice for 3000 ms. The timer fires on a thread-pool thread, so the hiding
    /// change is passed to the UI thread.
    /// </summary>
    private void NotifyAboutAddingEventToCalendar() {
      Timer t = new Timer();
      t.Interval = 3000;

      ShowEventAddedToCalendarInfo = true;

      t.Start();
      // Each call creates its own timer, which stops itself after the first tick, so the notice is
      // hidden once.
      t.Elapsed += (object sender, ElapsedEventArgs args) => {
        Device.BeginInvokeOnMainThread(() => ShowEventAddedToCalendarInfo = false);
        t.Stop();
      };
    }

    /// <summary>
    /// Returns true at once when permission is already granted; otherwise it asks once and returns
    /// true only if the result map contains Calendar with Granted. A missing entry counts as a
    /// refusal.
    /// </summary>
    private static async Task<bool> CheckPermissionsForCalendarAsync() {
      var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Calendar);
      if (permissionStatus != PermissionStatus.Granted) {
        var permissionResults = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Calendar });

        if (!permissionResults.ContainsKey(Permission.Calendar) || permissionResults[Permission.Calendar] != PermissionStatus.Granted) {
          // On Android, the rationale flag being true means the user declined without choosing
          // "don't ask again"; the add is not attempted then either.
          if (Device.RuntimePlatform == Device.Android) {
            if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Calendar)) {
              return false;
            }
          }

          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Tries sources in order, each in its own try so that a failure falls through to the next: a
    /// lookup by id using the name, then on Android the first calendar that allows editing events,
    /// then on iOS an editable calendar with the fixed name, and last a new calendar with this name
    /// and a fixed color. Returns null only when adding the new calendar throws.
    /// </summary>
    private static async Task<Calendar> CreateCalendarAsync(string calendarName) {
      try {
        var cal = await CrossCalendars.Current.GetCalendarByIdAsync(calendarName);

        if (cal != null)
          return cal;
      } catch (Exception) {
      }

      // On Android any editable calendar is taken, so the event can land in a calendar with a
      // different name.
      if (Device.RuntimePlatform == Device.Android) {
        try {
          foreach (var cal in await CrossCalendars.Current.GetCalendarsAsync()) {
            if (cal.CanEditEvents)
              return cal;
          }
        } catch (Exception) {
        }
      }

      if (Device.RuntimePlatform == Device.iOS) {
        try {
          foreach (var cal in await CrossCalendars.Current.GetCalendarsAsync()) {
            if (cal.CanEditEvents && cal.Name == "my IXVEVO Calendar")
              return cal;
          }
        } catch (Exception) {
        }
      }

      var newCalendar = new Calendar();
      newCalendar.Color = "#7635EB";
      newCalendar.Name = calendarName;

      try {
        await CrossCalendars.Current.AddOrUpdateCalendarAsync(newCalendar);
        return newCalendar;
      } catch (Exception) {
        return null;
      }
    }

    /// <summary>
    /// External links go to the system through Device.OpenUri; internal ones become a page that is
    /// pushed only when GetPage returns one. Without a DeepLink nothing happens.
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
