/*
 * Sends a file to an email address the user enters. LoadDefaults fills Recipient from the
 * signed-in identity or the stored preference; SendAsync validates it, asks the file REST service
 * to send, sets ValidationError or Error on failure, and stores the entered address as the new
 * preference on every call.
 */
using System;
using System.Net.Http;
using System.Net.Mail;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Auth;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using QualaFen.Portable.MvvmApp.Localization;
using QualaFen.Portable.Services.Net;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using QualaFen.Portable.Infrastructure.Services;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class SendFileViewModel : BaseViewModel
    {
        string recipient;
        public string Recipient
        {
            get { return recipient; }
            set
            {
                recipient = value;
                OnPropertyChanged("Recipient");
            }
        }
        string error = "";
        public string Error
        {
            get { return error; }
            set
            {
                error = value;
                OnPropertyChanged("Error");
            }
        }
        string validationError = "";
        public string ValidationError
        {
            get { return validationError; }
            set
            {
                validationError = value;
                OnPropertyChanged("ValidationError");
            }
        }

        /// <summary>
        /// Settable so another IFileRestService can take its place; defaults to FileRestService.
        /// </summary>
        public IFileRestService filesRestService { get; set; } = new FileRestService();

        public SendFileViewModel()
        {
        }

        public async Task<bool> SendAsync()
        {
            bool sendResult = false;

            if (ValidateEmail())
            {
                sendResult = await filesRestService.SendFileTo(recipient);
                if (!sendResult)
                {
                    Error = ApplicationResources.SEND_FILE_ERROR_MESSAGE;
                }
            }
            else
            {
                sendResult = false;
                ValidationError = ApplicationResources.SEND_FILE_EMAIL_VALIDATION_ERROR;
            }
            // Runs on every path, so even an address that failed validation or sending is saved
            // and offered next time when nobody is signed in.
            StoreEmail();
            return sendResult;
        }

        private void StoreEmail()
        {
            UserSettings.PreferedEmail = Recipient;
        }

        public void LoadDefaults()
        {
            if (AuthenticationState.Identity != null)
            {
                Recipient = AuthenticationState.Identity.Email;
            }
            else
            {
                Recipient = UserSettings.PreferedEmail;
            }
        }

        /// <summary>
        /// MailAddress also parses forms with a display name or angle brackets; comparing its
        /// Address with the raw text accepts only a bare address. Null, empty or unparsable text
        /// throws and gives false.
        /// </summary>
        public bool ValidateEmail()
        {
            try
            {
                var addr = new MailAddress(recipient);
                return addr.Address == recipient;
            }
            catch
            {
                return false;
            }
        }

    }
}
