/*
 * Code-behind that loads HpResourceDictionary's XAML-defined resource entries.
 */
using Xamarin.Forms;

namespace QualaFen.Portable
{
	public partial class HpResourceDictionary : ResourceDictionary
	{
		public HpResourceDictionary ()
		{
			InitializeComponent ();
		}
	}
}
