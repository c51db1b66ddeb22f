/*
 * Exposes the running application's Xamarin.Forms Properties dictionary as the store named
 * CartItems.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace QualaFen.Portable.Infrastructure.AppPropertiesDataAccess.Repositories
{
    public class Context
    {
        public  IDictionary<string, object> CartItems => Application.Current.Properties;
    }
}
