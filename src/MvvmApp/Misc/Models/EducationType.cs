/*
 * Education levels, where All is the first member, so it is zero and the enum's default value.
 */
namespace QualaFen.Portable.MvvmApp.Misc.Models
{
    public enum EducationType
    {
        All,
        Primary,
        Secondary,
        University,
        Teachers
    }
}
