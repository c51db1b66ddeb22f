/*
 * Renders a news view model's sections as stacked Xamarin.Forms views inside the sections layout.
 * Assigning NewsDetailsModel unhooks the previous model's section collection, hooks the new one,
 * makes the model the BindingContext and builds the sections. Every later change to that
 * collection clears all section views and rebuilds them from the full list. Each section is a
 * heading, a body text and, when its URL parses, an image.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using FFImageLoading.Forms;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetailsView : ContentView
    {
        /// <summary>
        /// One-way bindable property with a null default, so a binding can supply the model from
        /// outside.
        /// </summary>
        public static readonly BindableProperty NewsDetailsModelProperty = BindableProperty.Create(
            "NewsDetailsModel",
            typeof(NewsDetailsViewModel),
            typeof(NewsDetailsView),
            null,
            BindingMode.OneWay);

        public NewsDetailsViewModel NewsDetailsModel
        {
            get { return (NewsDetailsViewModel) GetValue(NewsDetailsModelProperty); }
            set { SetValue(NewsDetailsModelProperty, value); }
        }

        public NewsDetailsView()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
            // The model being replaced no longer rebuilds this view.
            if (propertyName == NewsDetailsModelProperty.PropertyName && NewsDetailsModel != null)
                NewsDetailsModel.NewsSections.CollectionChanged -= NewsSections_CollectionChanged;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // OnPropertyChanging has already unhooked the old model by the time this runs, so each
            // collection raises into this view from at most one subscription.
            if (propertyName == NewsDetailsModelProperty.PropertyName)
            {
                if (NewsDetailsModel == null) return;
                // Sections are built from the items already in this collection and again each
                // time it raises CollectionChanged.
                NewsDetailsModel.NewsSections.CollectionChanged += NewsSections_CollectionChanged;
                // Set before the sections are built, so the XAML bindings read the new model.
                BindingContext = NewsDetailsModel;
                SetupSections();
            }
        }

        private void NewsSections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any kind of change, whether add, remove or reset, leads to the same full rebuild.
            SetupSections();
        }

        private void SetupSections()
        {
            // Without this clear, each rebuild would append a second copy of every section.
            CleanSections();
            AddSections(NewsDetailsModel.NewsSections);
        }

        private void AddSections(IList<NewsSectionViewModel> sectionViewModels)
        {
            if (sectionViewModels == null) return;

            foreach (var sectionViewModel in sectionViewModels)
            {
                sections.Children.Add(BuildSection(sectionViewModel));
            }
        }

        private View BuildSection(NewsSectionViewModel newsSection)
        {
            // Vertical stack with 20 units above and 10 below, separating it from the next
            // section.
            var section = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0,20,0,10)
            };

            var heading = new Label()
            {
                StyleClass = new [] {"Heading"},
                Text = newsSection.Title
            };
            section.Children.Add(heading);

            var text = new Label()
            {
                Text = newsSection.Body
            };
            section.Children.Add(text);

            // new Uri throws on a null, relative or malformed ImageUrl, such as "img/a.png". The
            // catch drops only the image, so the section keeps its heading and body.
            try
            {
                var image = new CachedImage
                {
                    Source = ImageSource.FromUri(new Uri(newsSection.ImageUrl)),
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0,10,0,10)
                };

                section.Children.Add(image);
            }
            catch (Exception)
            {
                // ignored
            }

            return section;
        }

        private void CleanSections()
        {
            sections.Children.Clear();
        }
    }
}
