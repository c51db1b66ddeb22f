/*
 * Turns a RadButton into a two-state toggle whose bindable Selected flag, set from code or a
 * two-way binding, recolors the button through the property-changed override.
 */
using Telerik.XamarinForms.Input;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
    public partial class ToggleButton : RadButton
    {

        /// <summary>
        /// Declared with new to hide the base member of the same name; it defaults to false and is
        /// TwoWay, so a bound source sees changes made here.
        /// </summary>
        public static readonly new BindableProperty SelectedProperty = BindableProperty.Create("Selected", typeof(bool), typeof(ToggleButton), false, BindingMode.TwoWay);

        public new bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }
                
        public ToggleButton()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Setting Selected to its current value raises no change, so colors first apply when
            // it becomes true.
            if (propertyName == SelectedProperty.PropertyName)
            {
                UpdateButtonState();
            }
        }

        private void UpdateButtonState()
        {
            // Selected fills the button blue with white text; unselected swaps the two.
            if(Selected)
            {
                this.BackgroundColor = (Color)Application.Current.Resources["hpBrandBlue"];
                this.TextColor = Color.White;
            }
            else
            {
                this.BackgroundColor = Color.White;
                this.TextColor = (Color)Application.Current.Resources["hpBrandBlue"];
            }

        }
    }
}
