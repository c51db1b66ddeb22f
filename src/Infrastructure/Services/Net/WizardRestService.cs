/*
 * Drives a step-by-step platform wizard against the wizard endpoint. The answers chosen so far
 * live in previousAnswers: GiveAnswer appends one, UndoLastAnswer drops the last, and
 * ResetPreviousAnswers clears them. Each request sends the whole list, and the server's given
 * answers then replace it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformWizard;

namespace QualaFen.Portable.Infrastructure.Services.Net
{
    public class WizardRestService : RestService, IWizardRestService
    {
        public List<int> previousAnswers { get; }
        private string uriExtension = "wizard";

        public WizardRestService()
        {
            previousAnswers = new List<int>();
        }

        public async Task<WizardResponse> SendPlatformWizardRequest()
        {
            // Every answer id goes into the query under the key answers[].
            var uri = uriExtension + ToQueryString(ConvertIntListToNameValueCollection(previousAnswers, "answers[]"));

            var wizardResponse = await GetResultsAsync<WizardResponse>(uri);

            // A null response leaves the answers untouched, so the same request can be retried.
            if (wizardResponse != null)
                UpdatePreviousAnswers(wizardResponse);

            return wizardResponse;
        }

        private void UpdatePreviousAnswers(WizardResponse wizardResponse)
        {
            previousAnswers.Clear();

            for (int i = 0; i < wizardResponse.GivenAnswers.Length; i++)
            {
                previousAnswers.Add(wizardResponse.GivenAnswers[i].Id);
            }
        }

        public void GiveAnswer(int answerId)
        {
            previousAnswers.Add(answerId);
        }

        public void UndoLastAnswer()
        {
            // Undo on an empty list does nothing.
            if (previousAnswers.Count > 0)
            {
                previousAnswers.RemoveAt(previousAnswers.Count - 1);
            }
        }

        public void ResetPreviousAnswers()
        {
            previousAnswers.Clear();
        }
    }
}
