using QualaFen.Portable.Infrastructure.Services;
using Xunit;

namespace QualaFen.Portable.Tests
{
    public class UserSettingsTests
    {
        [Fact]
        public void DefaultsAndStoredValues()
        {
            Assert.True(UserSettings.PushEnabled);
            Assert.Equal("", UserSettings.PreferedEmail);
            try
            {
                UserSettings.PushEnabled = false;
                UserSettings.PreferedEmail = "bob@example.com";

                Assert.False(UserSettings.PushEnabled);
                Assert.Equal("bob@example.com", UserSettings.PreferedEmail);
            }
            finally
            {
                // The settings live for the whole test run: put back what a fresh start reads.
                UserSettings.PushEnabled = true;
                UserSettings.PreferedEmail = "";
            }
        }
    }
}
