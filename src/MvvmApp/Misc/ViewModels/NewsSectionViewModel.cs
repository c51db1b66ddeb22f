/*
 * Wraps one NewsSection model for binding: the constructor copies its title, body and image
 * address into properties whose setters raise change notifications, so a view bound to Title, Body
 * or ImageUrl refreshes whenever one is reassigned.
 */
using System;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Models;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class NewsSectionViewModel: BaseViewModel
    {
        String title;
        public String Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        String body;
        public String Body
        {
            get { return body; }
            set
            {
                body = value;
                OnPropertyChanged("Body");
            }
        }

        String imageUrl;
        public String ImageUrl
        {
            get { return imageUrl; }
            set
            {
                imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

        /// <summary>
        /// Reads newsSection without a null check, so a null section throws here; each copied value
        /// passes through its setter and raises its notification.
        /// </summary>
        public NewsSectionViewModel(NewsSection newsSection)
        {
            Title = newsSection.Title;
            Body = newsSection.Body;
            ImageUrl = newsSection.ImageUrl;
        }
    }
}
