using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsListView : ContentView
    {
        private NotificationListViewModel viewModel = new NotificationListViewModel();

        public Task Initializing { get; set; }

        public NotificationsListView()
        {
            InitializeComponent();
            LoadNotificationsToContext();
        }

        private void LoadNotificationsToContext()
        {
            // BindingContext must be set before refreshing so Items and IsBusy changes reach the
            // list.
            BindingContext = viewModel;
            SetupPage();
        }
        /// <summary>
        /// async void means exceptions from RefreshItems are not awaited by the constructor and
        /// surface on the synchronization context; the list shows loading through IsBusy meanwhile.
        /// </summary>
        private async void SetupPage()
        {
            await viewModel.RefreshItems();
        }

        private async void NotificationsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only internal links to a page the app knows open it; taps on items without a link,
            // with external links or with unknown ones do nothing.
            if (e.Item is NotificationViewModel item && item.Link != null && !item.Link.IsExternal && item.Link.GetPage() is Page page)
                await Navigation.PushAsync(page);
        }
    }
}
