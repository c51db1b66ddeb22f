// Stand-in for Xamarin.Auth's Account: the properties a sign-in hands back (the tokens).
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public class Account
    {
        internal Account(IDictionary<string, string> properties)
        {
            Properties = properties;
        }

        public IDictionary<string, string> Properties { get; }
    }
}
