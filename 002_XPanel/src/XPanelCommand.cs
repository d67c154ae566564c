/*
 * Two Rhino commands for the panel. Constructing XPanel registers RhinoXPanel with the plug-in and
 * its embedded icon, and running XPanel opens the panel if it is not visible. XPanelLoadFile
 * prompts for a path, runs XPanel to make sure the panel exists, then passes the path to that
 * document's panel through SetFile. A cancelled prompt returns Cancel. Any other non-string result
 * still opens the panel and reports success.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using XPanel.Resources.Langs;

namespace XPanel
{
    [CommandStyle(Style.ScriptRunner)]
    public class XPanelCommand : Command
    {

        public XPanelCommand()
        {
            Instance = this;
            // Registration happens in the constructor and relies on XPanelPlugin.Instance already
            // being set.
            Panels.RegisterPanel(XPanelPlugin.Instance, typeof(View.RhinoXPanel), "XPanel", DrawingUtilities.IconFromResource("XPanel.logo.ico", XPanelPlugin.Instance.GetType().Assembly));
        }

        public static XPanelCommand Instance { get; private set; }

        public override string EnglishName => "XPanel";
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!Panels.IsPanelVisible(typeof(View.RhinoXPanel).GUID, true))
            {
                Panels.OpenPanel(typeof(View.RhinoXPanel), true);
            }

            return Result.Success;
        }

    }

    [CommandStyle(Style.ScriptRunner)]
    public class XPanelLoadFileCommand : Command
    {
        public XPanelLoadFileCommand()
        {
            Instance = this;
        }

        ///<summary>The only instance of the XPanelLoadFile command.</summary>
        public static XPanelLoadFileCommand Instance { get; private set; }

        public override string EnglishName => "XPanelLoadFile";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetString gets = new GetString();
            gets.SetCommandPrompt(Language.PromptInputFileName);
            GetResult rc = gets.Get();
            if (rc == GetResult.Cancel) return Result.Cancel;

            // Running XPanel first makes sure GetPanel can find a panel instance for this
            // document.
            RhinoApp.RunScript("_XPanel", false); //make sure the GH panel is showing
            if (rc == GetResult.String)
            {
                (Panels.GetPanel(typeof(View.RhinoXPanel).GUID, doc) as View.RhinoXPanel).SetFile(gets.StringResult());

            }

            return Result.Success;
        }
    }

}
