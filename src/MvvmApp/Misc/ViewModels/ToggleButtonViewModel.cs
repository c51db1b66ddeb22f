/*
 * Holds the bindable state of one toggle button: Selected starts false, Label starts empty, and
 * each setter raises its change notification even when the value is unchanged.
 */
using QualaFen.Portable.MvvmApp.Core.ViewModels;

namespace QualaFen.Portable.MvvmApp.Misc.ViewModels
{
    public class ToggleButtonViewModel : BaseViewModel
    {

        private bool selected = false;
        public bool Selected { get => this.selected; set { this.selected = value; this.OnPropertyChanged("Selected"); } }

        private string label = "";
        public string Label { get => this.label; set { this.label = value;this.OnPropertyChanged("Label");  } }

        public ToggleButtonViewModel()
        {
        }
    }
}
