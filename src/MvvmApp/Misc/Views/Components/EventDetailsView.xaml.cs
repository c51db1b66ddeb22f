/*
 * Renders an event's news sections as views inside the `sections` layout and keeps them in step
 * with the bound view model. When EventDetailsModel is replaced, the old model's collection
 * handler is detached before the change and the new one is attached after it. The model then
 * becomes the BindingContext and the sections are rebuilt. Each rebuild clears every child and
 * adds one vertical stack per section.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailsView : ContentView
    {
        /// <summary>
        /// Defaults to null and binds one-way, so the view reads the model but never writes it
        /// back.
        /// </summary>
        public static readonly BindableProperty EventDetailsModelProperty =
            BindableProperty.Create(
                propertyName: "EventDetailsModel",
                returnType: typeof(EventDetailsViewModel),
                declaringType: typeof(EventDetailsView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public EventDetailsViewModel EventDetailsModel
        {
            get => (EventDetailsViewModel) GetValue(EventDetailsModelProperty);
            set => SetValue(EventDetailsModelProperty, value);
        }

        public EventDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This runs while the old value is still readable, which is the only point where its
        /// handler can be removed.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            // The model being replaced no longer rebuilds this view.
            if (propertyName == EventDetailsModelProperty.PropertyName && EventDetailsModel != null)
                EventDetailsModel.NewsSections.CollectionChanged -= EventSections_CollectionChanged;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == EventDetailsModelProperty.PropertyName)
            {
                // A null model returns here without clearing sections or changing BindingContext,
                // so the previously built sections stay on screen.
                if (EventDetailsModel == null)
                {
                    return;
                }

                // Sections are built from the model's collection now and again each time it
                // raises CollectionChanged.
                EventDetailsModel.NewsSections.CollectionChanged += EventSections_CollectionChanged;
                BindingContext = EventDetailsModel;
                // Runs after BindingContext is set, so the built sections and any XAML bindings
                // reflect the same model.
                SetupSections();
            }
        }

        /// <summary>
        /// Every kind of change (add, remove, replace or reset) triggers a full rebuild rather than
        /// an incremental update.
        /// </summary>
        private void EventSections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetupSections();
        }

        private void SetupSections()
        {
            CleanSections();
            AddSections(EventDetailsModel.NewsSections);
        }

        private void AddSections(IList<NewsSectionViewModel> sectionViewModels)
        {
            // A null list adds nothing, leaving the area empty after CleanSections.
            if (sectionViewModels == null)
            {
                return;
            }

            foreach (var sectionViewModel in sectionViewModels)
            {
                sections.Children.Add(BuildSection(sectionViewModel));
            }
        }
        private View BuildSection(NewsSectionViewModel eventSection)
        {
            var section = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 20, 0, 10)
            };

            // Each heading pairs the section's title with the model's shared date and location,
            // e.g. Title "Keynote" gives "Keynote | {EventDate} | {EventLocation}".
            var sectionTitle = new Label { Text = $"{eventSection.Title} | {EventDetailsModel.EventDate} | {EventDetailsModel.EventLocation}", StyleClass = new[] { "Heading" } };
            section.Children.Add(sectionTitle);

            var sectionBody = new Label { Text = eventSection.Body };
            section.Children.Add(sectionBody);
            
            // The Uri constructor throws on a null or malformed ImageUrl; the catch drops only the
            // image, so the section keeps its heading and body.
            try
            {
                var cachedImage = new FFImageLoading.Forms.CachedImage
                {
                    Source = ImageSource.FromUri(new System.Uri(eventSection.ImageUrl)),
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 10, 0, 10)
                };
                section.Children.Add(cachedImage);
            }
            catch (System.Exception)
            {
            }
            return section;
        }

        private void CleanSections()
        {
            // Removes all sections from earlier builds so a rebuild never duplicates them.
            sections.Children.Clear();
        }
    }
}
