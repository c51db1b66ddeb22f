/*
 * Shows one platform's details: on construction it logs two analytics events, binds the page to
 * the view model and subscribes to its changes before loading the XAML. SetupPage then sizes the
 * slide view and starts the view model's refresh, and each Features change rebuilds the bulleted
 * feature list in DescriptionContainer.
 */
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatformDetailsPage : ContentPage
    {
        private PlatformDetailsViewModel _ViewModel;

        public PlatformDetailsPage(PlatformDetailsViewModel viewModel)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> {
                { "page", nameof(PlatformDetailsPage) }
            });
            Analytics.TrackEvent("Open Platform", new Dictionary<string, string> {
                { "platform", viewModel.Name }
            });
            _ViewModel = viewModel;
            BindingContext = _ViewModel;
            // Subscribing before SetupPage starts the refresh means a Features change raised
            // during that refresh still reaches the handler.
            _ViewModel.PropertyChanged += _ViewModel_PropertyChanged;
            InitializeComponent();
            // SetupPage is async void, so the constructor returns once the refresh is awaited,
            // without waiting for it to finish.
            SetupPage();
        }

        private void _ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only this exact property name triggers a rebuild; every other change is ignored.
            if (e.PropertyName == "Features")
            {
                UpdateFeatureList(_ViewModel.Features);
            }
        }

        private void OnPlatformDetailsHighlightsTapped(object sender, EventArgs e)
        {
        }

        private async void SetupPage()
        {
            // Height follows the main page's width at a 1.6 ratio, for example 400 wide gives 250
            // high.
            slideView.HeightRequest = Application.Current.MainPage.Width / 1.6;
            await _ViewModel.RefreshModelData();
        }

        private void UpdateFeatureList(List<string> features)
        {
            // Clearing first makes each update replace the rows rather than append, and a null
            // list leaves the container empty.
            DescriptionContainer.Children.Clear();
            if (features == null)
            {
                return;
            }
            foreach (string item in features)
            {
                // Each feature becomes one horizontal row holding a 10 by 10 bullet image followed
                // by its text label.
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                layout.Children.Add(new Image
                {
                    Source = "Bullet.png",
                    HeightRequest = 10,
                    WidthRequest = 10,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = (Color)Application.Current.Resources["hpBrandBlue"],
                    Margin = new Thickness(0, 5, 5, 5)
                });
                layout.Children.Add(new Label
                {
                    Text = item,
                    StyleClass = new[]
                    {
                        "ListText"
                    }
                });
                DescriptionContainer.Children.Add(layout);
            }
        }
    }
}
