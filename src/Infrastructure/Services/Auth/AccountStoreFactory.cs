/*
 * Returns an account store that does nothing while the Xamarin.Forms designer renders, and the
 * platform's real account store otherwise.
 */
using Xamarin.Auth;
using Xamarin.Forms;

namespace QualaFen.Portable.Infrastructure.Services.Auth
{
    public static class AccountStoreFactory
    {
        public static AccountStore Create()
        {
            return DesignMode.IsDesignModeEnabled ? new AccountStoreMock() : AccountStore.Create();
        }

    }
}
