/*
 * Serves as a menu page for education categories: the constructor builds the page from its XAML
 * and sends an "Open Page" analytics event, and each tap handler pushes a new
 * EducationProductsPage for one EducationType, titled with a localized string.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Catalog.Education.Views;
using QualaFen.Portable.MvvmApp.Localization;

using Microsoft.AppCenter.Analytics;

namespace QualaFen.Portable.MvvmApp.Misc.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EducationPage : ContentPage {
        public EducationPage() {
            // Builds the page's controls from its compiled XAML before anything else runs in the
            // constructor.
            InitializeComponent();
            // The event name plus the "page" property identify this screen in App Center
            // Analytics.
            Analytics.TrackEvent("Open Page", new System.Collections.Generic.Dictionary<string, string>{   { "page" , "EducationPage"}   });
        }

        private async void TapGestureRecognizer_PrimarySchoolEducation(object sender, EventArgs e) {
            // Each tap creates a fresh page instance, so two quick taps push two pages onto the
            // stack.
            await Navigation.PushAsync(new EducationProductsPage(EducationType.Primary) { Title = ApplicationResources.PAGE_TAG_PRIMARY_SCHOOL_EDUCATION });
        }

        private async void TapGestureRecognizer_HighSchoolEducation(object sender, EventArgs e) {
            await Navigation.PushAsync(new EducationProductsPage(EducationType.Secondary) { Title = ApplicationResources.PAGE_TAG_HIGH_SCHOOL_EDUCATION });
        }

        private async void TapGestureRecognizer_UniversityEducation(object sender, EventArgs e) {
            await Navigation.PushAsync(new EducationProductsPage(EducationType.University) { Title = ApplicationResources.PAGE_TAG_UNIVERSITY_EDUCATION });
        }

        private async void TapGestureRecognizer_Teachers(object sender, EventArgs e) {
            await Navigation.PushAsync(new EducationProductsPage(EducationType.Teachers) { Title = ApplicationResources.PAGE_TAG_TEACHERS });
        }
    }
}
