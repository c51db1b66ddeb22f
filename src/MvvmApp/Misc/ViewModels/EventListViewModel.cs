using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels {
  /// <summary>
  /// Supplies event rows to the base list view model.
  /// </summary>
  public class EventListViewModel : BaseListViewModel<EventViewModel> {

    public ObservableCollection<EventViewModel> EventList { get; set; }

    /// <summary>
    /// Also checks IsBusy, so the empty state stays hidden while a load is in progress. The loaded
    /// events are in Items.
    /// </summary>
    public bool EventListIsEmpty {
      get => !IsBusy && Items.Count == 0;
    }

    EventRestService eventRestService = new EventRestService();

    public EventListViewModel() {
      EventList = new ObservableCollection<EventViewModel>();
    }

    protected override async Task<List<EventViewModel>> LoadItemsAsync() {
      // A null result means the request failed; an empty list is a successful answer with no
      // events.
      ResultList<Event> eventResultList = await eventRestService.GetEventList();

      List<EventViewModel> items = new List<EventViewModel>();

      if (eventResultList != null) {
        eventResultList.Items.ForEach(item => {
          items.Add(new EventViewModel(item));
        });

        // Raised only on success, since the emptiness depends on both IsBusy and Items.
        OnPropertyChanged("EventListIsEmpty");

      } else {
        await DisplayConnectionError();
      }

      return items;
    }
  }
}
