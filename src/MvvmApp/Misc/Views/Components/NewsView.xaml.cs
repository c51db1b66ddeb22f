/*
 * Displays one news item by copying the bound model's title, publish date and lead image into the
 * XAML controls whenever NewsModel is assigned, and passes taps to the model. Later changes inside
 * the same model are not shown.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsView : ContentView
    {
        /// <summary>
        /// Defaults to null and binds one way, so the view only reads the model.
        /// </summary>
        public static readonly BindableProperty NewsModelProperty = BindableProperty.Create(nameof(NewsModel), 
                                                                                           typeof(NewsViewModel), 
                                                                                           typeof(NewsView), 
                                                                                           null, 
                                                                                           BindingMode.OneWay);

        public NewsViewModel NewsModel
        {
            get
            {
                return (NewsViewModel)GetValue(NewsModelProperty);
            }
            set
            {
                SetValue(NewsModelProperty, value);
            }
        }

        public NewsView()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Every property change on the view arrives here, and only NewsModel changes refresh
            // the fields.
            if (propertyName == NewsModelProperty.PropertyName)
            {
                SetPropertyValues();
            }
        }

        private void SetPropertyValues()
        {
            // A cleared model leaves the previous texts and image on screen.
            if (NewsModel == null)
            {
                return;
            }

            newsTitle.Text = NewsModel.Title;

            publishedAt.Text = NewsModel.PublishedAt;

            // A null or malformed URL makes the Uri constructor throw, so the image keeps its
            // previous source while the title and date still update.
            try
            {
                newsImage.Source = new UriImageSource { Uri = new Uri(NewsModel.LeadImageUrl) };
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Does nothing when no model is set.
        /// </summary>
        private void TapGestureRecognizer_NewsDetails(object sender, EventArgs e)
        {
            if (NewsModel != null)
            {
                NewsModel.NavigateToNewsDetails();
            }
        }
    }
}
