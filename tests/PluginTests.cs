/*
 * Sets Rhino's language identifier, then calls Uninstall on a new XPanelPlugin and reads the
 * thread's UI culture. Per the data, 2052 and 1028 both lead to zh-CN and 1033 to en-US. The
 * language and culture are restored in finally, so other tests see the defaults.
 */
using System.Threading;
using Rhino.ApplicationSettings;
using Xunit;

namespace XPanel.Tests
{
    public class PluginTests
    {
        [Theory]
        [InlineData(2052, "zh-CN")]
        [InlineData(1028, "zh-CN")]
        [InlineData(1033, "en-US")]
        public void The_plugin_sets_the_ui_culture_from_Rhinos_language(int languageId, string culture)
        {
            var before = Thread.CurrentThread.CurrentUICulture;
            AppearanceSettings.LanguageIdentifier = languageId;
            try
            {
                new XPanelPlugin().Uninstall();
                Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture.Name, ignoreCase: true);
            }
            finally
            {
                AppearanceSettings.LanguageIdentifier = 1033;
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
