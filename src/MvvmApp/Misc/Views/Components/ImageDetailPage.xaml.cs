/*
 * Shows a full-page copy of a tapped image with a close icon over it in a single-cell grid. The
 * constructor builds the shared tap recognizer first and then the content. The copied image and
 * the close icon both attach that same recognizer, so a tap on either one pops the page. When the
 * source image is wider than it is tall, the copy is rotated a quarter turn and scaled, and the
 * close icon moves to the bottom.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageDetailPage : ContentPage
    {
        TapGestureRecognizer _tapper;

        public ImageDetailPage(CachedImage originImage)
        {
            InitializeComponent();
            // Must run before GenerateContent, otherwise GetTapRecognizer would hand a null
            // recognizer to both images.
            InitializeTapper();
            Content = GenerateContent(originImage);
        }

        void InitializeTapper()
        {
            _tapper = new TapGestureRecognizer();
            _tapper.Tapped += Tapper_Tapped;
        }



        View GenerateContent(CachedImage originImage)
        {
            Grid grid = new Grid();

            CachedImage detailedImage = GettingDetailedImage(originImage);
            Image closeImage = GetCloseImage();

            if (IsImageWide(originImage))
            {
                RotateAndScaleImage(detailedImage);
                closeImage.VerticalOptions = LayoutOptions.End;
            }

            grid.Children.Add(detailedImage);
            grid.Children.Add(closeImage);

            return grid;
        }

        static bool IsImageWide(CachedImage originImage)
        {
            var height = originImage.Height;
            var width = originImage.Width;

            // Uses the source view's rendered size, not the bitmap's. For example, 300 high by 400
            // wide gives 0.75, so the image counts as wide. A zero width yields infinity or NaN,
            // and neither is below 1, so that case counts as not wide.
            return height/width < 1;
        }

        Image GetCloseImage()
        {
            Image image = new Image { Source = ImageSource.FromFile("ToolClearBlue.png") };
            image.HorizontalOptions = LayoutOptions.End;
            image.HeightRequest = 60;
            image.WidthRequest = 60;
            image.GestureRecognizers.Add(GetTapRecognizer());

            return image;
        }

        CachedImage GettingDetailedImage(CachedImage image)
        {
            CachedImage result = new CachedImage { Source = image.Source, Aspect = Aspect.AspectFit };
            result.HorizontalOptions = LayoutOptions.FillAndExpand;
            result.VerticalOptions = LayoutOptions.FillAndExpand;
            result.GestureRecognizers.Add(GetTapRecognizer());

            return result;
        }

        static void RotateAndScaleImage(CachedImage image)
        {
            // On a page 400 wide and 800 high the ratio is 2, so the rotated picture is drawn
            // twice as large. Both animations start without being awaited.
            var ratio = Application.Current.MainPage.Height / Application.Current.MainPage.Width;

            image.RotateTo(90);
            image.ScaleTo(ratio);
        }

        IGestureRecognizer GetTapRecognizer() => _tapper;

        async void Tapper_Tapped(object sender, System.EventArgs e)
        {
            // Mirrors how MediaView pushes this page: modal on iOS, the regular stack elsewhere.
            if (Device.RuntimePlatform == Device.iOS)
                await Navigation.PopModalAsync();
            else
                await Navigation.PopAsync();
        }
    }
}
