// Stand-in for Microsoft.AppCenter.Push: keeps the enabled flag as push-enabled in the data folder
// (QUALAFEN_DATA), as the device keeps it across starts; there is no push service, so the host (or a
// test) delivers a notification through Receive, which the platform would call.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QualaFen.Stubs;

namespace Microsoft.AppCenter.Push
{
    public static class Push
    {
        public static event EventHandler<PushNotificationReceivedEventArgs> PushNotificationReceived;

        public static Task SetEnabledAsync(bool enabled)
        {
            DataFolder.Write("push-enabled", enabled);
            return Task.CompletedTask;
        }

        /// <summary>The platform's entry: hands a received notification to the app while push is enabled.</summary>
        public static void Receive(string title, string message, IDictionary<string, string> customData)
        {
            if (DataFolder.Read("push-enabled", true))
                PushNotificationReceived?.Invoke(null, new PushNotificationReceivedEventArgs { Title = title, Message = message, CustomData = customData });
        }
    }

    public class PushNotificationReceivedEventArgs : EventArgs
    {
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public IDictionary<string, string> CustomData { get; internal set; }
    }
}
