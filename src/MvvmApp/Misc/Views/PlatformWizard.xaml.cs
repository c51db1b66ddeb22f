using QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails;
using QualaFen.Portable.MvvmApp.Misc.Models.PlatformWizard;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Misc.Views.Components;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatformWizard : ContentPage, IPageLifetime
    {
        private List<Button> _ButtonList;
        private bool _QuestionDetailsAlreadyOpening;
        private TapGestureRecognizer _TapGestureRecognizerForPopup;
        private WizardResponse _WizardResponse;

        //Constructor
        public PlatformWizard(bool startWithFirstQuestion)
        {
            Analytics.TrackEvent("Open Page", new Dictionary<string, string> { { "page", "PlatformWizard" } });
            InitializeComponent();

            //allways reset the wizard manager to the default "start" state if started fresh
            if (startWithFirstQuestion)
            {
                // When the wizard is reopened after an answer, the previous answers are kept so
                // the next request reflects them.
                App.PlatformWizardManager.ResetPreviousAnswers();
            }
            _WizardResponse = null;

            _ButtonList = new List<Button>();
            _TapGestureRecognizerForPopup = new TapGestureRecognizer();
            
            // SetupPage is async void and only awaits the request here, so the constructor returns
            // before _WizardResponse is filled and the question area still shows its "Loading"
            // text.
            SetupPage();
        }


        // navigated back to this Page (Back-Button is pressed)
        public void CleanupPage()
        {
            //We will navigate back to the last position of the action wizard for the user
            App.PlatformWizardManager.UndoLastAnswer();

            //unregister all buttons (clickevents) - otherwise the clicked button would processes multiple times (like app is intelligent or something)
            foreach (Button btn in this._ButtonList)
            {
                // Detaching the handler keeps a button on a page that stays in memory from
                // submitting its answer again.
                btn.Clicked -= this.OnButtonClicked;
            }
        }





        private void FillAllQuestionElements()
        {
            questionTitle.Text = _WizardResponse.Question.Title;
            questionShortDesc.Text = _WizardResponse.Question.Short_description;

            //displaying the question image:
            if (_WizardResponse.Question.Image != null)
            {
                // The Uri constructor needs an absolute address here; a relative or malformed
                // string throws UriFormatException.
                var imageSource = ImageSource.FromUri(new Uri(_WizardResponse.Question.Image));
                questionImage.Source = imageSource;
            }


            //herewith just create and display buttons for all the possible answers
            for (int a = 0; a < _WizardResponse.Question.Answers.Length; a++)
                {
                // Each RadButton is stored in a List<Button>, so it must derive from Button; that
                // list is what CleanupPage walks to detach the handlers.
                var wizardAnswerButton = new Telerik.XamarinForms.Input.RadButton
                {
                    Text = _WizardResponse.Question.Answers[a].Button_label,
                    StyleId = _WizardResponse.Question.Answers[a].Id.ToString(),
                    StyleClass = new string[] { "QuestionAnswer" }
                };

                wizardAnswerButton.Clicked += OnButtonClicked;
                _ButtonList.Add(wizardAnswerButton);

                // AddHorizontal places each answer in the next column of the grid, so the answers
                // sit side by side in the order they were given.
                wizardButtonArea.Children.AddHorizontal(wizardAnswerButton);
                wizardButtonArea.ForceLayout();
            }
        }




        //hide all question elements - in case we have results and no new question
        private void HideAllQuestionElements()
        {
            questionGrid.IsVisible = false;
        }



        /// <summary>
        /// Every answer pushes a fresh copy of this page, so the navigation stack holds one page
        /// per given answer. CleanupPage undoes one answer per page popped, which keeps the
        /// manager's answers in step with the stack.
        /// </summary>
        private async void OnButtonClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // The answer id comes back from StyleId, where FillAllQuestionElements stored it as
            // text, so StyleId must stay a plain integer or int.Parse throws.
            App.PlatformWizardManager.GiveAnswer(int.Parse(button.StyleId));

            //navigate again to this same page - because all the related code is here, too
            await Navigation.PushAsync(new PlatformWizard(false));
        }

        //show the details for the question: opens a popup-window with "longDescription"
        private async void OnQuestionImageTapped(object sender, EventArgs e)
        {
            //prevent opening two detail pages
            if (_QuestionDetailsAlreadyOpening)
                return;
            // The flag is cleared only after PushModalAsync completes, so repeated taps while the
            // popup is opening are ignored.
            _QuestionDetailsAlreadyOpening = true;


            //set placeholder values
            string detailsTitle = "";
            var detailsBody = new HtmlWebViewSource();
            ImageSource detailsImage = new UriImageSource();

            //fill values from the current api response
            if (_WizardResponse.Question.Title != null)
            {
                detailsTitle = _WizardResponse.Question.Title;
            }
            if (_WizardResponse.Question.Long_description != null)
            {
                detailsBody = new HtmlWebViewSource
                {
                    Html = "<html>" +
                        "<style>" +
                            "@font-face {" +
                                "font-family: WizardFontLight;" +
                                "src: url('https://fonts.example/latin-e-light-eot.eot');" +
                                "src: url('https://fonts.example/latin-e-light-eot.eot?#iefix') format('embedded-opentype')," +
                                "url('https://fonts.example/latin-e-light-woff.woff') format('-woff.woff')," +
                                "url('https://fonts.example/latin-e-light-ttf.ttf') format('truetype');" +
                                "font-weight: normal;" +
                                "font-style: normal;" +
                            "}" +
                            "body{" +
                                "font-family: WizardFontLight;" +
                            "}" +

                        "</style>" +
                         "<body>" + _WizardResponse.Question.Long_description + "</body >" + "</html>"
                };
            }
            if (_WizardResponse.Question.Image != null)
            {
                detailsImage = ImageSource.FromUri(new Uri(_WizardResponse.Question.Image));
            }

            QuestionDetailsPopup details = new QuestionDetailsPopup(
                detailsTitle,
                detailsImage,
                detailsBody);
            await Navigation.PushModalAsync(details);
            _QuestionDetailsAlreadyOpening = false;
        }

        private async void PlatformResultsList_OpenDetailsClicked(PlatformListItem item)
        {
            if (item != null)
            {
                // A null item is ignored, so no details page is opened without a platform.
                var detailsPage = new PlatformDetailsPage(new PlatformDetailsViewModel(item));
                await Navigation.PushAsync(detailsPage);
            }
        }

        //this is kind of BindingContext - but plain and simple
        private async void SetupPage()
        {
            //send a request to the API to get a response for the Wizard...
            //...an empty response as first thing, which will show the first start-question
            //...after setting some button clicks (=> answers), the WizardResponse result should be full with platforms in results
            _WizardResponse = await App.PlatformWizardManager.SendPlatformWizardRequest();
            // A null response means the request failed. The page shows an alert and then pops
            // itself off the stack.
            if (_WizardResponse == null) //no response after metho got executed
            {
                await DisplayAlert(Localization.ApplicationResources.ALERTS_CONNECTION_ERROR, Localization.ApplicationResources.ALERTS_CONNECTION_ERROR_MESSAGE, Localization.ApplicationResources.OK);
                await Application.Current.MainPage.Navigation.PopAsync();
                return;
            }

            // The response becomes the page's binding context, although the labels and buttons are
            // set directly in code.
            this.BindingContext = _WizardResponse;
            

            //show the results of the wizard:
            var platformList = new List<PlatformListItemViewModel>();
            // Results is read without a null check, so the response must carry a list, even an
            // empty one, when it arrives.
            _WizardResponse.Results.ForEach(item => platformList.Add(new PlatformListItemViewModel(item)));
            platformResultsList.Platforms = platformList;


            //configure the question/question-area
            //hide question if there is one - probably not the case bc. there will be the first question
            if (_WizardResponse.Question == null)
            {
                HideAllQuestionElements();
            }
            //results from the wizard response should be filled with the values from the api above
            else
            {
                FillAllQuestionElements();
            }
        }


        
    }

}
