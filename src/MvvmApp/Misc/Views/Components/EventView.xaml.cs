/*
 * Displays one event's title, publish date, event date, location and lead image in a reusable
 * view, filled from a bindable EventViewModel. When that property changes, OnPropertyChanged hands
 * off to SetPropertyValues, which copies the model's fields into the named XAML elements. A tap on
 * the view asks the bound model to navigate to the event's details.
 */
using System;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventView : ContentView
    {
        public static readonly BindableProperty EventModelProperty =
            BindableProperty.Create(
                propertyName: "EventModel",
                returnType: typeof(EventViewModel),
                declaringType: typeof(EventView),
                defaultBindingMode: BindingMode.OneWay);

        public EventViewModel EventModel
        {
            get { return (EventViewModel)GetValue(EventModelProperty); }
            set { SetValue(EventModelProperty, value); }
        }
        #region Constructors
        public EventView()
        {
            InitializeComponent();
        }
        #endregion

        #region Helper methods
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // This override runs for every property of the view, so this check limits the copying
            // to changes of EventModel.
            if (propertyName == EventModelProperty.PropertyName)
            {
                SetPropertyValues();
            }
        }

        void SetPropertyValues()
        {
            // A null model leaves the previous text and image in place instead of clearing them.
            if (EventModel == null) return;

             eventTitle.Text = EventModel.Title;
            publishedAt.Text = EventModel.PublishedAt;
            eventDate.Text = EventModel.EventDate;
            eventLocation.Text = EventModel.EventLocation;

            try
            {
                // new Uri throws on a null or malformed URL; the catch keeps the text fields shown
                // and leaves the image source as it was.
                eventImage.Source = new UriImageSource() { Uri = new Uri(EventModel.LeadImageUrl) };
            }
            catch (Exception)
            {
                
            }

        }
        #endregion
        private void TapGestureRecognizer_EventDetails(object sender, EventArgs e)
        {
            // Taps before any model is bound do nothing.
            if (EventModel != null)
            {
                EventModel.NavigateToEventDetails();
            }
        }


    }
}
