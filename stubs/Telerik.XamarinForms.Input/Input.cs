// Stand-in for Telerik.XamarinForms.Input: RadButton is a plain Button and RadEntry an Entry whose
// watermark is the Entry's placeholder; the border settings are only kept.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadButton : Button
    {
    }

    public class RadEntry : Entry
    {
        public string WatermarkText
        {
            get { return Placeholder; }
            set { Placeholder = value; }
        }

        public BorderStyle BorderStyle { get; set; }

        public Thickness Padding { get; set; }
    }

    public class BorderStyle
    {
        public Thickness BorderThickness { get; set; }
    }
}
