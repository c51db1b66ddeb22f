/*
 * Two promotion tabs, where Daydeals is zero and therefore the enum's default value.
 */
namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    public enum PromotionTab
    {
        Daydeals,
        GarageSales
    }
}
