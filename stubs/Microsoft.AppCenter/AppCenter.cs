// Stand-in for Microsoft.AppCenter's AppCenter class: Start only records that the SDK is configured.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static bool Configured { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
        }
    }
}
