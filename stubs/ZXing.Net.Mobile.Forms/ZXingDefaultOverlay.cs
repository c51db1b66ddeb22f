// Stand-in for ZXing.Net.Mobile.Forms' default scanner overlay: a top text, a red scan line and a
// bottom text.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingDefaultOverlay : Grid
    {
        readonly Label top = new Label();
        readonly Label bottom = new Label();

        public ZXingDefaultOverlay()
        {
            Children.Add(top, 0, 0);
            Children.Add(new BoxView { BackgroundColor = Color.Red, HeightRequest = 3 }, 0, 1);
            Children.Add(bottom, 0, 2);
        }

        public string TopText
        {
            get => top.Text;
            set => top.Text = value;
        }

        public string BottomText
        {
            get => bottom.Text;
            set => bottom.Text = value;
        }
    }
}
