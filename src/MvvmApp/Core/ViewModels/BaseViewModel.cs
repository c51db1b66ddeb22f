/*
 * Abstract base for view models that raises property-change notifications for bindings, tracks a
 * busy flag, and reaches navigation and alerts through the application's current main page.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Localization;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Core.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            // Raises a notification on every assignment, even when the value is unchanged.
            set
            {
                _IsBusy = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Resolved on each access, so it follows whatever page is MainPage at call time.
        /// </summary>
        protected INavigation Navigation => Page.Navigation;

        protected Page Page => Application.Current.MainPage;

        protected async Task DisplayConnectionError()
        {
            await Page.DisplayAlert(ApplicationResources.ALERTS_CONNECTION_ERROR, ApplicationResources.ALERTS_CONNECTION_ERROR_MESSAGE, ApplicationResources.OK);
        }

        /// <summary>
        /// From the IsBusy setter, CallerMemberName supplies "IsBusy"; with no subscribers, nothing
        /// is raised.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = "") =>
                   PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
