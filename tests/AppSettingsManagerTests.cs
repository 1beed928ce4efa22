/*
 * Checks that AppSettingsManager reads the theme name and the comma-separated unity module list
 * from appSettings, and how each reacts once its key is removed.
 */
using Infra.Helper.Error;
using Infra.UI;
using Xunit;

namespace Infra.Tests
{
    public class AppSettingsManagerTests
    {
        /// <summary>The theme and the unity module list come from appSettings.</summary>
        [Fact]
        public void Reads_theme_and_unity_modules_from_app_settings()
        {
            try
            {
                TestSupport.SetAppSetting("THEME", "Blue");
                TestSupport.SetAppSetting("UNITY-REGISTRATION", "Orders,Billing");
                Assert.Equal("Blue", AppSettingsManager.CurrentThemeName);
                Assert.Equal(new[] { "Orders", "Billing" }, AppSettingsManager.GetRegisteredUnityModules());

                // Removing the keys splits the behaviour: the module list reads as empty, but the
                // theme getter throws a BaseException instead.
                TestSupport.SetAppSetting("THEME", null);
                TestSupport.SetAppSetting("UNITY-REGISTRATION", null);
                Assert.Empty(AppSettingsManager.GetRegisteredUnityModules());
                Assert.Equal("-1001@Invalid App Setting Key", Assert.ThrowsAny<BaseException>(() => AppSettingsManager.CurrentThemeName).Message);
            }
            finally
            {
                // Clears both keys even when an assertion fails, so the values set here don't
                // carry over to other tests in the same process.
                TestSupport.SetAppSetting("THEME", null);
                TestSupport.SetAppSetting("UNITY-REGISTRATION", null);
            }
        }
    }
}
