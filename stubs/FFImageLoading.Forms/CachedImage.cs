// Stand-in for FFImageLoading.Forms: CachedImage is a plain Image that keeps its loading options
// and transformations; ITransformation (FFImageLoading.Work) is the transformations' type.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }

        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
