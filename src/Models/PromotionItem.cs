/*
 * Holds a promotion's name and end date, read from JSON where the end date comes in under the key
 * valid_until.
 */
using QualaFen.Portable.MvvmApp.Misc.Models;
using QualaFen.Portable.MvvmApp.Misc.ViewModels;
using QualaFen.Portable.MvvmApp.Core.ViewModels;
using Xamarin.Auth;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace QualaFen.Portable.Models
{
	public class PromotionItem
    {
		public string Name { get; set; }

		[JsonProperty(PropertyName = "valid_until")]
		public string ValidUntil { get; set; }
    }
}
