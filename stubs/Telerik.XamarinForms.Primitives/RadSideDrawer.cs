// Stand-in for Telerik.XamarinForms.Primitives: RadSideDrawer, a Grid holding the main content and,
// on top of it, the drawer content, which is visible only while the drawer is open.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    [ContentProperty(nameof(MainContent))]
    public class RadSideDrawer : Grid
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(RadSideDrawer), false,
                propertyChanged: (b, o, n) => ((RadSideDrawer)b).OnIsOpenChanged((bool)n));

        public static readonly BindableProperty AreGesturesEnabledProperty =
            BindableProperty.Create(nameof(AreGesturesEnabled), typeof(bool), typeof(RadSideDrawer), true);

        View mainContent;
        View drawerContent;

        /// <summary>Raised when the drawer goes from open to closed.</summary>
        public event EventHandler DrawerClosing;

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// In this stub the value is only stored, and no swipe opens or closes the drawer;
        /// Telerik's control opens and closes the drawer with gestures.
        /// </summary>
        public bool AreGesturesEnabled
        {
            get { return (bool)GetValue(AreGesturesEnabledProperty); }
            set { SetValue(AreGesturesEnabledProperty, value); }
        }

        public View MainContent
        {
            get { return mainContent; }
            set
            {
                if (mainContent != null)
                    Children.Remove(mainContent);
                mainContent = value;
                if (value != null)
                    Children.Insert(0, value);
            }
        }

        public View DrawerContent
        {
            get { return drawerContent; }
            set
            {
                if (drawerContent != null)
                    Children.Remove(drawerContent);
                drawerContent = value;
                if (value != null)
                {
                    value.IsVisible = IsOpen;
                    Children.Add(value);
                }
            }
        }

        void OnIsOpenChanged(bool isOpen)
        {
            if (drawerContent != null)
                drawerContent.IsVisible = isOpen;
            if (!isOpen)
                DrawerClosing?.Invoke(this, EventArgs.Empty);
        }
    }
}
