// STAND-IN for the host's RhinoCommon SDK (Rhino is a CAD system and is not rebuilt here).
// It holds only the types and members that XPanel and FenvaTo call, written from those callers:
// an in-memory document with an object table, selection, views, layers and undo records; the
// command registry behind RhinoApp.RunScript; installed plug-ins; panels. It lets the project's
// code run on real input outside Rhino, and nothing more.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.PlugIns;

namespace Rhino
{
    /// <summary>An in-memory Rhino document.</summary>
    public class RhinoDoc
    {
        static readonly List<RhinoDoc> docs = new List<RhinoDoc>();
        static uint nextSerial = 1;
        uint nextUndo = 1;

        public RhinoDoc()
        {
            RuntimeSerialNumber = nextSerial++;
            Views = new ViewTable();
            Layers = new LayerTable();
            Objects = new ObjectTable(this);
            docs.Add(this);
        }

        /// <summary>The document commands work on; one is there from the start, as in Rhino.</summary>
        public static RhinoDoc ActiveDoc { get; set; } = new RhinoDoc();
        public uint RuntimeSerialNumber { get; }
        public ViewTable Views { get; }
        public LayerTable Layers { get; }
        public ObjectTable Objects { get; }
        /// <summary>Names of the undo records begun so far, by serial number.</summary>
        public Dictionary<uint, string> UndoRecords { get; } = new Dictionary<uint, string>();

        public static RhinoDoc FromRuntimeSerialNumber(uint serialNumber) => docs.FirstOrDefault(d => d.RuntimeSerialNumber == serialNumber);

        public uint BeginUndoRecord(string description)
        {
            var sn = nextUndo++;
            UndoRecords[sn] = description;
            return sn;
        }

        public bool EndUndoRecord(uint undoRecordSerialNumber) => UndoRecords.ContainsKey(undoRecordSerialNumber);

        public static event EventHandler<RhinoObjectEventArgs> AddRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> DeleteRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> UndeleteRhinoObject;

        internal void RaiseAdd(RhinoObject obj) => AddRhinoObject?.Invoke(this, new RhinoObjectEventArgs(obj));
        internal void RaiseDelete(RhinoObject obj) => DeleteRhinoObject?.Invoke(this, new RhinoObjectEventArgs(obj));
        internal void RaiseUndelete(RhinoObject obj) => UndeleteRhinoObject?.Invoke(this, new RhinoObjectEventArgs(obj));
    }

    public static class RhinoApp
    {
        public static void WriteLine(string message) => Console.WriteLine(message);

        /// <summary>
        /// Runs the registered command whose English name is the script's first word; a leading
        /// '_' or '!' is ignored. Unknown commands print a message and give false.
        /// </summary>
        public static bool RunScript(string script, bool echo)
        {
            var name = (script ?? "").Trim().Split(' ')[0].TrimStart('_', '!', '-');
            var command = Command.Find(name);
            if (command == null)
            {
                WriteLine($"Unknown command: {name}");
                return false;
            }
            if (echo) WriteLine(script);
            return command.Run(RhinoDoc.ActiveDoc) == Result.Success;
        }

        /// <summary>There is no main window outside Rhino.</summary>
        public static IntPtr MainWindowHandle() => IntPtr.Zero;

        public static object GetPlugInObject(Guid pluginId) => PlugIn.Find(pluginId)?.PlugInObject();
    }
}

namespace Rhino.ApplicationSettings
{
    public static class AppearanceSettings
    {
        /// <summary>Windows language id of Rhino's interface; 1033 (English) unless set.</summary>
        public static int LanguageIdentifier { get; set; } = 1033;
    }
}

namespace Rhino.Commands
{
    public enum Result { Success, Cancel, Nothing, Failure }
    public enum RunMode { Interactive, Scripted }

    [Flags]
    public enum Style { None = 0, Hidden = 1, ScriptRunner = 2, Transparent = 4 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles) { Styles = styles; }
        public Style Styles { get; }
    }

    public class UndoRedoEventArgs : EventArgs { }

    /// <summary>A command registers itself by its English name when it is constructed.</summary>
    public abstract class Command
    {
        static readonly Dictionary<string, Command> registry = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

        static Command()
        {
            new UndoCommand();
            new RedoCommand();
        }

        protected Command()
        {
            registry[EnglishName] = this;
        }

        public abstract string EnglishName { get; }
        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        internal static Command Find(string name)
        {
            return registry.TryGetValue(name, out var c) ? c : null;
        }

        internal Result Run(RhinoDoc doc) => RunCommand(doc, RunMode.Scripted);

        /// <summary>Raised by Rhino's Undo and Redo commands.</summary>
        public static event EventHandler<UndoRedoEventArgs> UndoRedo;

        class UndoCommand : Command
        {
            public override string EnglishName => "Undo";
            protected override Result RunCommand(RhinoDoc doc, RunMode mode)
            {
                UndoRedo?.Invoke(this, new UndoRedoEventArgs());
                return Result.Success;
            }
        }

        class RedoCommand : UndoCommand
        {
            public override string EnglishName => "Redo";
        }
    }
}

namespace Rhino.PlugIns
{
    public enum PlugInLoadTime { Disabled, AtStartup, WhenNeeded }

    /// <summary>
    /// A plug-in is installed in Rhino when it is constructed, under its assembly's name, as
    /// Rhino does when it loads the plug-in.
    /// </summary>
    public abstract class PlugIn
    {
        static readonly List<PlugIn> installed = new List<PlugIn>();

        protected PlugIn()
        {
            installed.Add(this);
        }

        public Guid Id { get; } = Guid.NewGuid();
        public string Name => GetType().Assembly.GetName().Name;
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        /// <summary>The object the plug-in hands to scripts; none unless the plug-in gives one.</summary>
        protected internal virtual object PlugInObject() => null;

        /// <summary>Removes the plug-in from Rhino, as uninstalling it would.</summary>
        public void Uninstall() => installed.Remove(this);

        public static Dictionary<Guid, string> GetInstalledPlugIns() => installed.ToDictionary(p => p.Id, p => p.Name);

        internal static PlugIn Find(Guid id) => installed.FirstOrDefault(p => p.Id == id);
    }
}

namespace Rhino.Display
{
    public class RhinoView
    {
        public RhinoViewport ActiveViewport { get; } = new RhinoViewport();
    }

    public class RhinoViewport
    {
        /// <summary>The box the viewport last zoomed to.</summary>
        public Geometry.BoundingBox ZoomedBox { get; private set; } = Geometry.BoundingBox.Empty;

        public bool ZoomBoundingBox(Geometry.BoundingBox box)
        {
            if (!box.IsValid) return false;
            ZoomedBox = box;
            return true;
        }
    }
}
