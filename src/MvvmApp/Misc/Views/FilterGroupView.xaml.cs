/*
 * Builds one toggle button per filter in the view model's group, ordered by Sort, and acts as a
 * single-choice selector that stores the clicked button's filter as SelectedFilter.
 */
using System;
using System.Linq;

using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace QualaFen.Portable.MvvmApp.Misc.Views
{
	public partial class FilterGroupView : FlexLayout
	{
		FilterGroupViewModel ViewModel { get; set; }

		public FilterGroupView (FilterGroupViewModel viewModel)
		{
			InitializeComponent ();

			ViewModel = viewModel;

			CreateButtons ();
		}

		private void CreateButtons()
		{
			foreach (Filter filter in ViewModel.FilterGroup.Filters.OrderBy (f => f.Sort))
			{
				ToggleButton button = new ToggleButton () { Text = filter.Label, HeightRequest = 33, Margin = new Thickness (5, 0) };
				// Clearing every button before marking the sender leaves exactly one selected, and
				// the lambda captures this iteration's filter.
				button.Clicked += (sender, e) => { 
					UnselectOthers (); 
					(sender as ToggleButton).Selected = true; 
					ViewModel.SelectedFilter = filter; 
				};

				// A grow factor of 1 on every button lets them share the spare row width evenly.
				FlexLayout.SetGrow (button, 1);
				Children.Add (button);
			}
		}

		private void UnselectOthers()
		{
			foreach (View child in Children)
			{
				if (child.GetType () == typeof (ToggleButton))
					(child as ToggleButton).Selected = false;
			}
		}
	}
}
