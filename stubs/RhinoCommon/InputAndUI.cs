// STAND-IN for the host's RhinoCommon SDK: getters and user interface.
// Picking answers with the objects selected in the active document, as Rhino does with a
// pre-selection; nothing selected is a cancel. GetString reads its answer from standard input.
// Panels keep one instance per registered panel type; messages are printed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.PlugIns;

namespace Rhino.Input
{
    public enum GetResult { NoResult, Cancel, Nothing, Option, Number, Point, Object, String }

    public static class RhinoGet
    {
        static ObjRef[] Selected(ObjectType filter) => RhinoDoc.ActiveDoc.Objects.GetSelectedObjects()
            .Where(o => filter == ObjectType.None || (Kind(o) & filter) != 0).Select(o => new ObjRef(o)).ToArray();

        static ObjectType Kind(RhinoObject o) => o.Geometry switch
        {
            Geometry.Point _ => ObjectType.Point,
            Geometry.Curve _ => ObjectType.Curve,
            Geometry.Brep _ => ObjectType.Brep,
            Geometry.Mesh _ => ObjectType.Mesh,
            _ => ObjectType.None
        };

        public static Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
        {
            rhObject = Selected(filter).FirstOrDefault();
            return rhObject == null ? Result.Cancel : Result.Success;
        }

        public static Result GetMultipleObjects(string prompt, bool acceptNothing, ObjectType filter, out ObjRef[] rhObjects)
        {
            rhObjects = Selected(filter);
            if (rhObjects.Length > 0) return Result.Success;
            rhObjects = null;
            return Result.Cancel;
        }
    }
}

namespace Rhino.Input.Custom
{
    public class GetString
    {
        string result = "";

        public string Prompt { get; private set; } = "";
        public void SetCommandPrompt(string prompt) => Prompt = prompt;

        /// <summary>Reads one line from standard input; end of input is a cancel.</summary>
        public GetResult Get()
        {
            Console.Write(Prompt + ": ");
            var line = Console.In.ReadLine();
            Console.WriteLine(line);
            if (line == null) return GetResult.Cancel;
            result = line;
            return GetResult.String;
        }

        public string StringResult() => result;
    }
}

namespace Rhino.UI
{
    public enum ShowPanelReason { Show, Hide, User }

    public interface IPanel
    {
        void PanelShown(uint documentSerialNumber, ShowPanelReason reason);
        void PanelHidden(uint documentSerialNumber, ShowPanelReason reason);
        void PanelClosing(uint documentSerialNumber, bool onCloseDocument);
    }

    public static class Panels
    {
        static readonly List<Type> registered = new List<Type>();
        static readonly Dictionary<Type, object> open = new Dictionary<Type, object>();

        public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, Icon icon)
        {
            if (!registered.Contains(panelType)) registered.Add(panelType);
        }

        /// <summary>The panels opened so far, one instance per panel type.</summary>
        public static IEnumerable<object> OpenPanels => open.Values;

        public static bool IsPanelVisible(Guid panelId, bool isSelectedTab) => open.Keys.Any(t => t.GUID == panelId);

        public static void OpenPanel(Type panelType, bool makeSelectedPanel)
        {
            if (!registered.Contains(panelType)) throw new InvalidOperationException($"Panel {panelType.Name} is not registered");
            if (!open.ContainsKey(panelType))
                open[panelType] = Activator.CreateInstance(panelType);
            (open[panelType] as IPanel)?.PanelShown(RhinoDoc.ActiveDoc.RuntimeSerialNumber, ShowPanelReason.Show);
        }

        public static object GetPanel(Guid panelId, RhinoDoc doc) => open.FirstOrDefault(p => p.Key.GUID == panelId).Value;
    }

    public static class DrawingUtilities
    {
        /// <summary>The icon embedded in the assembly under that name, or null.</summary>
        public static Icon IconFromResource(string resourceName, Assembly assembly)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return null;
                try { return new Icon(stream); }
                catch (Exception) { return null; }
            }
        }
    }

    public static class Dialogs
    {
        public static void ShowMessage(string message, string title) => Console.WriteLine($"[{title}] {message}");

        /// <summary>No one is there to choose: the dialog is cancelled.</summary>
        public static bool ShowColorDialog(ref Color color) => false;
    }

    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}

namespace Rhino.UI.Controls { internal static class Placeholder { } }
namespace Rhino.UI.Gumball { internal static class Placeholder { } }
