/*
 * Binds the push notification switch: PushEnabled reads and writes the stored user setting and, on
 * each write, starts enabling or disabling App Center Push.
 */
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Push;
using Plugin.Settings;
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Crashes;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private Task PushNotificationStateChange { get; set; }
        public bool PushEnabled
        {
            get => UserSettings.PushEnabled;
            set
            {
                UserSettings.PushEnabled = value;
                // The task is stored but not awaited, so the setter returns and raises its
                // notification before Push has applied the change.
                PushNotificationStateChange = Push.SetEnabledAsync(value);
                OnPropertyChanged("PushEnabled");
            }
        }

        public SettingsViewModel()
        {
        }
    }
}
