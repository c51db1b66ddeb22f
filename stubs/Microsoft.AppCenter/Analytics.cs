// Stand-in for Microsoft.AppCenter.Analytics: each tracked event is written as one console line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            Console.WriteLine("Analytics: " + name + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
