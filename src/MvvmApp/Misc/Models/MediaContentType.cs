/*
 * Two media kinds, where Video is zero and therefore the enum's default value.
 */
namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public enum MediaContentType
    {
        Video,
        Image
    }
}
