// Stand-in for the calendars plugin: the device's calendars and their events, kept in memory.
// The device starts with no calendars; a calendar the app adds can take events.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars.Abstractions
{
    public class Calendar
    {
        internal string Id;
        internal readonly List<CalendarEvent> events = new List<CalendarEvent>();

        public string Name { get; set; }
        public string Color { get; set; }
        public bool CanEditEvents { get; internal set; }
    }

    public class CalendarEvent
    {
        public string Name { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; }
    }

    public class CalendarEventReminder
    {
    }

    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();
        Task<Calendar> GetCalendarByIdAsync(string externalId);
        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
        Task AddOrUpdateCalendarAsync(Calendar calendar);
    }
}

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        public static ICalendars Current { get; } = new Calendars();
    }

    class Calendars : ICalendars
    {
        readonly List<Calendar> calendars = new List<Calendar>();

        public Task<IList<Calendar>> GetCalendarsAsync() => Task.FromResult<IList<Calendar>>(new List<Calendar>(calendars));

        public Task<Calendar> GetCalendarByIdAsync(string externalId) => Task.FromResult(calendars.Find(c => c.Id == externalId));

        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end) =>
            Task.FromResult<IList<CalendarEvent>>(calendar.events.FindAll(e => e.Start < end && e.End > start));

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            // Unlike the plugin, which throws ArgumentException when the calendar is read-only or
            // not on the device, this adds the event to any calendar given; an event counts as an
            // update only when it is the same object.
            if (!calendar.events.Contains(calendarEvent))
                calendar.events.Add(calendarEvent);
            return Task.CompletedTask;
        }

        public Task AddOrUpdateCalendarAsync(Calendar calendar)
        {
            if (!calendars.Contains(calendar))
            {
                calendar.Id = (calendars.Count + 1).ToString();
                calendar.CanEditEvents = true;
                calendars.Add(calendar);
            }
            return Task.CompletedTask;
        }
    }
}
