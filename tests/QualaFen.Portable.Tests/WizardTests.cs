using System.Linq;
using System.Threading.Tasks;
using QualaFen.Portable.Infrastructure.Services.Net;
using Xunit;

namespace QualaFen.Portable.Tests
{
    [Collection("server")]
    public class WizardTests
    {
        [Fact]
        public async Task AnswersLeadToPlatformsAndCanBeUndoneAndReset()
        {
            var wizard = new WizardRestService();

            var first = await wizard.SendPlatformWizardRequest();
            Assert.Equal("Where will it be used?", first.Question.Title);
            Assert.Empty(first.Results);

            // An id that answers no open question is dropped by the server, and the client follows.
            wizard.GiveAnswer(first.Question.Answers[0].Id);
            wizard.GiveAnswer(99);
            var second = await wizard.SendPlatformWizardRequest();
            Assert.Equal("How large?", second.Question.Title);
            Assert.Equal(new[] { 1 }, wizard.previousAnswers);

            wizard.GiveAnswer(second.Question.Answers[0].Id);
            var done = await wizard.SendPlatformWizardRequest();
            Assert.Null(done.Question);
            Assert.Equal("Notebook C13 Convertible", Assert.Single(done.Results).Name);
            Assert.Equal(new[] { "On the move", "Small" }, done.GivenAnswers.Select(a => a.Button_label));

            wizard.UndoLastAnswer();
            Assert.Equal("How large?", (await wizard.SendPlatformWizardRequest()).Question.Title);

            wizard.ResetPreviousAnswers();
            Assert.Equal("Where will it be used?", (await wizard.SendPlatformWizardRequest()).Question.Title);
        }
    }
}
