/*
 * Turns one Notification into display text and an optional deep link; since its properties are
 * plain auto-properties, the constructor raises their change notifications itself once all values
 * are set.
 */
using System;
using System.Globalization;
using QualaFen.Portable.MvvmApp.Core;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public DeepLink Link { get; set; }
        public string PublishedAt { get; set; }

        public NotificationViewModel(Notification item)
        {
            Title = item.Title;
            Body = item.Body;
            CultureInfo swissGerman = new CultureInfo("de-CH", false);
            DateTimeFormatInfo germanDateFormat = swissGerman.DateTimeFormat;
            // "g" is the general short date and short time pattern of the de-CH culture; the
            // source text is parsed with the current culture.
            PublishedAt = DateTime.Parse(item.PublishedAt).ToString("g", germanDateFormat);

            // The link is optional: a missing key, a value that is not a string, or text that is
            // not an absolute URI leaves Link null instead of failing the whole notification.
            if (item.CustomData != null && item.CustomData.ContainsKey("deep_link_url"))
            {
                try
                {
                    Link = new DeepLink(new Uri((String)item.CustomData["deep_link_url"]));
                }
                catch (Exception) { }
            }

            OnPropertyChanged("Title");
            OnPropertyChanged("Body");
            OnPropertyChanged("Link");
            OnPropertyChanged("PublishedAt");
        }
    }
}
