/*
 * Fetches the event list and the details of a single event from the events paths, and judges from
 * those details whether an event is usable.
 */
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    internal class EventRestService : RestService
    {
        public async Task<ResultList<Event>> GetEventList()
        {
            return await GetResultsAsync<ResultList<Event>>("/events");
        }

        public async Task<EventDetails> GetEventDetails(int eventId)
        {
            return await GetResultsAsync<EventDetails>($"/events/{eventId}");
        }

        public async Task<bool> IsValidEvent(int eventId)
        {
            EventDetails eventDetails = await GetEventDetails(eventId);
            // An event is valid only if its details came back with a positive ID, a non-empty
            // title and a non-empty start time. For example, details with Id 0 give false.
            if(eventDetails != null  && eventDetails.Id > 0 && !string.IsNullOrEmpty(eventDetails.Title) && !string.IsNullOrEmpty(eventDetails.EventStartDateTime))
            {
                return true;
            }
            return false;
        }
    }
}
