// Stand-in for Microsoft.AppCenter.Crashes: each tracked error is written as one console line.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
            Console.WriteLine("Crashes: " + exception.GetType().Name + ": " + exception.Message);
        }
    }
}
