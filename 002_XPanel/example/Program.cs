// Example host for the XPanel plug-in: it does Rhino's part and no more. It loads the plug-in and
// its commands as Rhino does, installs Grasshopper, runs the command line it is given through
// RhinoApp.RunScript, and shows the panels that were opened in a window.
//   XPanel.Example.exe XPanelLoadFile < file-name
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Rhino;
using Rhino.Commands;
using Rhino.UI;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        new Grasshopper.GrasshopperPlugIn();
        var plugin = new XPanel.XPanelPlugin();
        foreach (var type in plugin.GetType().Assembly.GetTypes().Where(t => typeof(Command).IsAssignableFrom(t) && !t.IsAbstract))
            Activator.CreateInstance(type);

        if (!RhinoApp.RunScript(args.Length > 0 ? string.Join(" ", args) : "XPanel", true)) return 1;

        var tabs = new TabControl();
        foreach (var panel in Panels.OpenPanels)
            tabs.Items.Add(new TabItem { Header = panel.GetType().Name, Content = panel });
        new Application().Run(new Window { Title = "XPanel", Width = 420, Height = 720, Content = tabs });
        return 0;
    }
}
