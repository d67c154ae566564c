using System.Globalization;
using System.Threading;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.UI;

namespace XPanel
{
    /// <summary>
    /// <para>Every RhinoCommon .rhp assembly must have one and only one PlugIn-derived
    /// class. DO NOT create instances of this class yourself. It is the
    /// responsibility of Rhino to create an instance of this class.</para>
    /// </summary>
    public class XPanelPlugin : PlugIn
    {
        public static XPanelPlugin Instance { get; private set; }
        /// <summary>
        /// Loading at startup sets the UI culture below before the panel is first used.
        /// </summary>
        public override PlugInLoadTime LoadTime => PlugInLoadTime.AtStartup;
        public XPanelPlugin()
        {
            Instance = this;

            int LANG_CHINESE_SIMPLIFIED = 2052;
            int LANG_CHINESE_STANDARD = 1028;

            int languageId = Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier;
            // Either Chinese language identifier selects zh-cn, and every other language falls
            // back to en-us.
            if (languageId == LANG_CHINESE_SIMPLIFIED || languageId == LANG_CHINESE_STANDARD)
            {
                // Only the UI culture of the current thread is changed.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-cn");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-us");
            }
        }
    }
}
