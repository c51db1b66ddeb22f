/*
 * Wizard contract where answers are given by id or undone synchronously, while sending the request
 * returns a WizardResponse asynchronously.
 */
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformWizard;
using System.Threading.Tasks;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    internal interface IWizardRestService
    {
        void GiveAnswer(int answerId);

        void UndoLastAnswer();

        Task<WizardResponse> SendPlatformWizardRequest();
    }
}
