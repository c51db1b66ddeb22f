using System.Collections.Generic;
using Newtonsoft.Json;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;

namespace QualaFen.Portable.MvvmApp.Misc.Models.PlatformWizard
{
    /// <summary>
    /// JSON shape of a wizard step: the next question (null when done), the platforms that match
    /// so far and the answers the server kept.
    /// </summary>
    public class WizardResponse
    {
        public WizardQuestion Question { get; set; }
        public List<PlatformListItem> Results { get; set; }

        [JsonProperty(PropertyName = "given_answers")]
        public WizardAnswer[] GivenAnswers { get; set; }
    }

    /// <summary>
    /// The snake_case property names match the API's keys as they are.
    /// </summary>
    public class WizardQuestion
    {
        public string Title { get; set; }
        public string Short_description { get; set; }
        public string Long_description { get; set; }
        public string Image { get; set; }
        public WizardAnswer[] Answers { get; set; }
    }

    public class WizardAnswer
    {
        public int Id { get; set; }
        public string Button_label { get; set; }
    }
}
