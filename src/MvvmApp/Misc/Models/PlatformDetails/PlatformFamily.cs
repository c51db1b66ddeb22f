/*
 * Platform families, where All is zero, so an unset PlatformFamily value reads as All.
 */
namespace QualaFen.Portable.MvvmApp.Misc.Models.PlatformDetails
{
    public enum PlatformFamily
    {
        All,
        Notebooks,
        Desktops,
        Displays
    }
}
