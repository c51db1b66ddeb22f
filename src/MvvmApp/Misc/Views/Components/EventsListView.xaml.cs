/*
 * Shows a list of events by making its own EventListViewModel the binding context at construction
 * and then asking that model to load its items.
 */
using System;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsListView : ContentView
    {
        public Task Initializing { get; set; }

        EventListViewModel eventViewModel = new EventListViewModel();

        public EventsListView()
        {
            InitializeComponent();
            LoadEventToContext();
        }



        void LoadEventToContext()
        {
            BindingContext = eventViewModel;
     
            SetupPage();     
        }

        /// <summary>
        /// Started from the constructor without being awaited, so the view is shown while
        /// RefreshItems is still running.
        /// </summary>
        async void SetupPage()
        {


            await eventViewModel.RefreshItems();
        }
    }
}
