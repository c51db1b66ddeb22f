/*
 * Chooses how a media highlight is drawn: a MediaFile whose ContentType is exactly "video" gets
 * VideoTemplate, and everything else, including other item types and other content types, gets
 * ImageTemplate.
 */
using QualaFen.Portable.MvvmApp.Misc.Models;
using Xamarin.Forms;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class PlatformDetailsHighlightTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ImageTemplate { get; set; }

        public DataTemplate VideoTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return IsItemAVideo(item)
                   ? VideoTemplate
                   : ImageTemplate;
        }

        private static bool IsItemAVideo(object item)
        {
            return (item is MediaFile media)
                   && media.ContentType.Equals("video");
        }
    }
}
