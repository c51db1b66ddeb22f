/*
 * Keeps one sign-in flag behind two complementary bindable properties, so views can bind to either
 * state.
 */
using QualaFen.Portable.MvvmApp.Core.ViewModels;

namespace QualaFen.Portable.MvvmApp.Core
{
    public class LoginState : BaseViewModel
    {
        bool signedIn = false;

        public bool UserSignedIn
        {
            get => signedIn;
            set
            {
                signedIn = value;
                // Going through UserSignedOut's setter writes the same flag again and fires its
                // change notification as well.
                UserSignedOut = !value;
                OnPropertyChanged();
            }
        }

        public bool UserSignedOut
        {
            get => !signedIn;
            set
            {
                signedIn = !value;
                OnPropertyChanged();
            }
        }
    }


}
