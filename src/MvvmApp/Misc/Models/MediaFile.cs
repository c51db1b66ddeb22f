using System;

namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public class MediaFile : IComparable<MediaFile>
    {
        public string ContentType { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Orders by ContentType, then Url, using culture-sensitive string.Compare, so null strings
        /// sort first. obj must be non-null. ("image/png", "a") sorts before ("image/png", "b").
        /// </summary>
        public int CompareTo(MediaFile obj)
        {
            MediaFile mf1 = this;
            MediaFile mf2 = obj;
            if (string.Compare(mf1.ContentType, mf2.ContentType) == 0 && string.Compare(mf1.Url, mf2.Url) == 0)
            {
                return 0;
            }
            if (string.Compare(mf1.ContentType, mf2.ContentType) < 0 || (string.Compare(mf1.ContentType, mf2.ContentType) == 0 && string.Compare(mf1.Url, mf2.Url) < 0))
            {
                return -1;
            }
            return 1;
        }
    }
}
