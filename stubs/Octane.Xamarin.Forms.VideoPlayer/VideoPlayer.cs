// Stand-in for Octane.Xamarin.Forms.VideoPlayer: a View that holds its video source and options;
// no video is drawn or played.
using Octane.Xamarin.Forms.VideoPlayer.Constants;
using Xamarin.Forms;

namespace Octane.Xamarin.Forms.VideoPlayer
{
    public class VideoPlayer : View
    {
        public bool AutoPlay { get; set; }

        public bool DisplayControls { get; set; }

        public VideoSource Source { get; set; }

        public FillMode FillMode { get; set; }

        public void Play()
        {
        }
    }

    public class VideoSource
    {
        VideoSource(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }

        public static VideoSource FromUri(string uri)
        {
            return new VideoSource(uri);
        }
    }
}

namespace Octane.Xamarin.Forms.VideoPlayer.Constants
{
    public enum FillMode
    {
        ResizeAspectFill
    }
}
