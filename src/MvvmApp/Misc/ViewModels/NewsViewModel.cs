/*
 * Turns one News model into bindable, display-ready values for a list row and opens its details
 * page. The constructor copies the fields through notifying setters and rewrites the published
 * date text as a de-CH day, month and year string; NavigateToNewsDetails pushes a details page
 * keyed by Id onto the navigation stack inherited from the base view model.
 */
using System;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.Views;
using Xamarin.Forms;
using System.Globalization;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class NewsViewModel : BaseViewModel
    {
        int id;
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        string leadText;
        public string LeadText
        {
            get { return leadText; }
            set
            {
                leadText = value;
                OnPropertyChanged("LeadText");
            }
        }

        string leadImageUrl;
        public string LeadImageUrl
        {
            get { return leadImageUrl; }
            set
            {
                leadImageUrl = value;
                OnPropertyChanged("LeadImageUrl");
            }
        }

        string publishedAt;
        public string PublishedAt
        {
            get { return publishedAt; }
            set
            {
                publishedAt = value;
                OnPropertyChanged("PublishedAt");
            }
        }

        public NewsViewModel(News news)
        {
            CultureInfo swissGerman = new CultureInfo("de-CH", false);
            DateTimeFormatInfo germanDateFormat = swissGerman.DateTimeFormat;

            Id = news.Id;
            Title = news.Title;
            LeadText = news.LeadText;
            LeadImageUrl = news.LeadImageUrl;
            // DateTime.Parse reads the source text with the current culture and throws on null or
            // unparsable input; the result uses de-CH month names in the pattern day, dot,
            // abbreviated month, dot, year.
            PublishedAt = DateTime.Parse(news.PublishedAt).ToString("dd. MMM. yyyy", germanDateFormat);
        }

        /// <summary>
        /// The page receives only Id, so Id must be set before this runs; being async void, it
        /// gives the caller no task to await.
        /// </summary>
        public async void NavigateToNewsDetails()
        {
            await base.Navigation.PushAsync(new NewsDetailsPage(Id));
        }
    }
}
