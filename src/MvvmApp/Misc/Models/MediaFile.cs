using System;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public class MediaFile : IComparable<MediaFile>
    {
        public string ContentType { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Orders by ContentType, then Url, using culture-sensitive string.Compare, so null strings
        /// sort first. other must be non-null. ("image/png", "a") sorts before ("image/png", "b").
        /// </summary>
        public int CompareTo(MediaFile other)
        {
            if (string.Compare(ContentType, other.ContentType) == 0 && string.Compare(Url, other.Url) == 0)
            {
                return 0;
            }
            if (string.Compare(ContentType, other.ContentType) < 0 || (string.Compare(ContentType, other.ContentType) == 0 && string.Compare(Url, other.Url) < 0))
            {
                return -1;
            }
            return 1;
        }
    }
}
