/*
 * Shows a message string as either a long or a short alert.
 */
namespace QualaFen.Portable.MvvmApp.Core
{
    public interface IToastMessage
    {
        void ShowLongAlert(string message);

        void ShowShortAlert(string message);
    }
}
