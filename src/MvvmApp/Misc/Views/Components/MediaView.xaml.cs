/*
 * Renders one bound media item as a cached image, a video player or a fallback label. Each change
 * of the bound item rebuilds the container. The old children are cleared, the Android play button
 * is hidden and the stored player is dropped. A view is then picked by the item's content type.
 * Tapping an image opens it in a detail page. On Android the video is started by a separate
 * button, which plays the stored player and hides itself.
 */
using FFImageLoading.Forms;
using QualaFen.Portable.MvvmApp.Misc.Models;
using Octane.Xamarin.Forms.VideoPlayer;
using Octane.Xamarin.Forms.VideoPlayer.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaFen.Portable.MvvmApp.Misc.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaView : ContentView
    {
        public static readonly BindableProperty MediaFileProperty =
            BindableProperty.Create(nameof(MediaFile), typeof(MediaFile), typeof(MediaView), null, BindingMode.OneWay);

        VideoPlayer currentVideoPlayer;

        public MediaFile MediaFile
        {
            get { return (MediaFile)GetValue(MediaFileProperty); }
            set { SetValue(MediaFileProperty, value); }
        }

        public MediaView()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == MediaFileProperty.PropertyName)
                UpdateView();
        }

        void UpdateView()
        {
            // A null item returns before clearing, so whatever was shown before stays on screen.
            if (MediaFile == null)
                return;

            MediaContainer.Children.Clear();
            playVideoButton.IsVisible = false;
            currentVideoPlayer = null;

            // Matching is exact and case-sensitive; any other value, including null, shows the
            // fallback label.
            if (MediaFile.ContentType == "image")
                SetImageView();
            else if (MediaFile.ContentType == "video")
                SetVideoPlayer();
            else
                SetUnknownFormat();
        }

        void SetUnknownFormat()
        {
            MediaContainer.Children.Add(new Label { Text = "Unknown Media Format" });
        }

        void SetImageView()
        {
            // Height follows a 1.6 width-to-height ratio of the page; for example, a page 320 wide
            // gives 200.
            double myHeight = Application.Current.MainPage.Width / 1.6;

            // A null or relative Url shows no picture.
            if (!System.Uri.TryCreate(MediaFile.Url, System.UriKind.Absolute, out var url))
                return;

            var imageView = new CachedImage
            {
                Source = ImageSource.FromUri(url),
                Aspect = Aspect.AspectFit,
                DownsampleToViewSize = true,
                HeightRequest = myHeight
            };
            // Each image gets its own recognizer, and the tap handler receives the image as its
            // sender.
            imageView.GestureRecognizers.Add(GetGestureRecognizer());
            MediaContainer.Children.Add(imageView);
        }

        IGestureRecognizer GetGestureRecognizer()
        {
            TapGestureRecognizer tapper = new TapGestureRecognizer();
            tapper.Tapped += Tapper_Tapped;

            return tapper;
        }

        async void Tapper_Tapped(object sender, System.EventArgs e)
        {
            // The sender is the tapped image. Its source and current size go to the detail page,
            // which uses the size to decide whether to rotate.
            if (sender is CachedImage image)
            {
                if (Device.RuntimePlatform == Device.iOS)
                    await Navigation.PushModalAsync(new ImageDetailPage(image));
                else
                    await Navigation.PushAsync(new ImageDetailPage(image));
            }
        }

        void SetVideoPlayer()
        {
            if (MediaFile == null)
                return;

            double myHeight = Application.Current.MainPage.Width / 1.6;
            var currentMedia = new VideoPlayer
            {
                AutoPlay = false,
                DisplayControls = true,
                BackgroundColor = Color.White,
                Source = VideoSource.FromUri(MediaFile.Url),
                HeightRequest = myHeight,
                WidthRequest = Application.Current.MainPage.Width,
                FillMode = FillMode.ResizeAspectFill
            };

            MediaContainer.Children.Add(currentMedia);

            // Only Android gets the overlay play button; on other platforms only the player's own
            // controls are shown.
            if (Device.RuntimePlatform == Device.Android)
            {
                playVideoButton.IsVisible = true;
                currentVideoPlayer = currentMedia;
            }
        }
        
        void PlayVideo(object sender, System.EventArgs e)
        {
            // The player is null when the current item is not an Android video, but the button
            // still hides.
            if (currentVideoPlayer != null)
                currentVideoPlayer.Play();

            playVideoButton.IsVisible = false;
        }
    }
}
