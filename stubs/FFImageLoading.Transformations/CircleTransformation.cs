// Stand-in for FFImageLoading.Transformations: a circle crop that is only named, never applied.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
