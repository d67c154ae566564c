// STAND-IN for the host's Grasshopper SDK (Grasshopper is Rhino's visual programming editor and
// is not rebuilt here). It holds only the types and members that XPanel and FenvaTo call, written
// from those callers. A document holds objects wired together; a solution carries each object's
// value along the wires (a param's data is its sources' data, else its own); components compute
// nothing. Preview objects report their geometry's box; baking adds it to the Rhino document.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_SolutionMode { Default, Silent, CommandLine }
    public enum GH_PreviewMode { Disabled, Wireframe, Shaded }

    public class GH_SolutionEventArgs : EventArgs
    {
        public GH_SolutionEventArgs(TimeSpan duration) { Duration = duration; }
        public TimeSpan Duration { get; }
    }

    public interface IGH_Attributes
    {
        bool Selected { get; set; }
    }

    public interface IGH_DocumentObject
    {
        Guid InstanceGuid { get; }
        string NickName { get; set; }
        IGH_Attributes Attributes { get; }
        void ExpireSolution(bool recompute);
        void ExpirePreview(bool redraw);
    }

    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
        BoundingBox ClippingBox { get; }
    }

    public interface IGH_BakeAwareObject
    {
        void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids);
        void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids);
    }

    public interface IGH_Param : IGH_DocumentObject
    {
        int SourceCount { get; }
        List<IGH_Param> Sources { get; }
        List<IGH_Param> Recipients { get; }
        IGH_Structure VolatileData { get; }
    }

    public abstract class GH_DocumentObject : IGH_DocumentObject
    {
        class GH_Attributes : IGH_Attributes { public bool Selected { get; set; } }

        public Guid InstanceGuid { get; internal set; } = Guid.NewGuid();
        public string NickName { get; set; } = "";
        public IGH_Attributes Attributes { get; } = new GH_Attributes();
        internal GH_Document Document { get; set; }

        /// <summary>Expiring with recompute starts a new solution of the object's document.</summary>
        public void ExpireSolution(bool recompute)
        {
            if (recompute) Document?.NewSolution(false);
        }

        public void ExpirePreview(bool redraw)
        {
            if (redraw) RhinoDoc.ActiveDoc?.Views.Redraw();
        }
    }

    /// <summary>An object that previews and bakes the geometry of its data.</summary>
    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_PreviewObject, IGH_BakeAwareObject
    {
        public bool Hidden { get; set; }

        protected abstract IEnumerable<IGH_Goo> PreviewData();

        IEnumerable<GeometryBase> Geometry() => PreviewData().Select(g => g.CastTo<GeometryBase>(out var geo) ? geo : null).Where(g => g != null);

        public BoundingBox ClippingBox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var g in Geometry()) box.Union(g.GetBoundingBox(true));
                return box;
            }
        }

        public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids) => BakeGeometry(doc, null, obj_ids);

        public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            foreach (var g in Geometry().ToList())
                obj_ids.Add(doc.Objects.Add(g, att));
        }
    }

    internal interface IGH_Collector
    {
        void CollectData();
    }

    public class GH_Param<T> : GH_ActiveObject, IGH_Param, IGH_Collector where T : class, IGH_Goo
    {
        public List<IGH_Param> Sources { get; } = new List<IGH_Param>();
        public List<IGH_Param> Recipients { get; } = new List<IGH_Param>();
        public int SourceCount => Sources.Count;
        public GH_Structure<T> VolatileData { get; } = new GH_Structure<T>();
        IGH_Structure IGH_Param.VolatileData => VolatileData;

        protected override IEnumerable<IGH_Goo> PreviewData() => VolatileData;

        /// <summary>What the object gives when nothing feeds it: nothing, for a plain param.</summary>
        protected virtual IEnumerable<IGH_Goo> LocalData() => Enumerable.Empty<IGH_Goo>();

        /// <summary>Fills the volatile data from the sources, else from the object's own data.</summary>
        void IGH_Collector.CollectData()
        {
            VolatileData.ClearData();
            if (Sources.Count == 0)
            {
                foreach (var item in LocalData().Select(Cast).Where(i => i != null))
                    VolatileData.Append(item, new GH_Path(0));
                return;
            }
            foreach (var source in Sources)
                foreach (var path in source.VolatileData.Paths)
                    foreach (IGH_Goo item in source.VolatileData.get_Branch(path))
                    {
                        var cast = Cast(item);
                        if (cast != null) VolatileData.Append(cast, path);
                    }
        }

        /// <summary>The item as this param's type: itself when it fits, else converted, else null.</summary>
        internal static T Cast(IGH_Goo item)
        {
            if (item is T t) return t;
            if (item == null || typeof(T).IsAbstract || typeof(T).IsInterface) return null;
            var goo = (T)Activator.CreateInstance(typeof(T));
            return ((IGH_RawGoo)goo).CastFrom(item) ? goo : null;
        }
    }

    public class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();
        public int PersistentDataCount => PersistentData.DataCount;

        protected override IEnumerable<IGH_Goo> LocalData() => PersistentData;

        public bool Script_ClearPersistentData()
        {
            PersistentData.ClearData();
            return true;
        }

        /// <summary>Adds each value, wrapped in this param's type; values that don't convert are left out.</summary>
        public bool Script_AddPersistentData(List<object> data)
        {
            var added = false;
            foreach (var item in data ?? new List<object>())
            {
                var goo = Cast(GooFactory.Wrap(item));
                if (goo == null) continue;
                PersistentData.Append(goo, new GH_Path(0));
                added = true;
            }
            return added;
        }
    }

    public class GH_PersistentGeometryParam<T> : GH_PersistentParam<T> where T : class, IGH_GeometricGoo { }

    /// <summary>A param whose data is given by its owner, as a component's outputs are.</summary>
    internal class GH_OutputParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        readonly Func<IEnumerable<IGH_Goo>> data;
        public GH_OutputParam(Func<IEnumerable<IGH_Goo>> data) { this.data = data; }
        protected override IEnumerable<IGH_Goo> LocalData() => data();
    }

    public class GH_ComponentParamServer
    {
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
    }

    /// <summary>A component computes nothing here; it previews and bakes the geometry fed to its inputs.</summary>
    public class GH_Component : GH_ActiveObject
    {
        public GH_ComponentParamServer Params { get; } = new GH_ComponentParamServer();
        protected override IEnumerable<IGH_Goo> PreviewData() => Params.Input.SelectMany(p => p.VolatileData.AllData(true));
    }

    public class GH_Document : IDisposable
    {
        bool solving;

        public List<IGH_DocumentObject> Objects { get; } = new List<IGH_DocumentObject>();
        public int ObjectCount => Objects.Count;
        public string FilePath { get; set; } = "";
        public string DisplayName => Path.GetFileNameWithoutExtension(FilePath);
        public GH_PreviewMode PreviewMode { get; set; } = GH_PreviewMode.Shaded;
        /// <summary>Whether the preview is forced on, whatever the canvas shows.</summary>
        public bool PreviewForced { get; private set; }
        public bool Enabled { get; set; } = true;
        /// <summary>How many solutions have run.</summary>
        public int SolutionCount { get; private set; }

        public event EventHandler<GH_SolutionEventArgs> SolutionStart;
        public event EventHandler<GH_SolutionEventArgs> SolutionEnd;

        public void ForcePreview(bool forced) => PreviewForced = forced;

        internal void AddObject(GH_DocumentObject obj)
        {
            obj.Document = this;
            Objects.Add(obj);
            if (obj is GH_Component c)
                foreach (var p in c.Params.Input.Concat(c.Params.Output).OfType<GH_DocumentObject>()) p.Document = this;
        }

        /// <summary>Top-level params and the params of components.</summary>
        internal IEnumerable<IGH_Param> AllParams() => Objects.OfType<IGH_Param>()
            .Concat(Objects.OfType<GH_Component>().SelectMany(c => c.Params.Input.Concat(c.Params.Output)));

        public IGH_DocumentObject FindObject(Guid id, bool topLevelOnly)
        {
            var found = Objects.FirstOrDefault(o => o.InstanceGuid == id);
            if (found == null && !topLevelOnly) found = AllParams().FirstOrDefault(p => p.InstanceGuid == id);
            return found;
        }

        public T FindObject<T>(Guid id, bool topLevelOnly) where T : class, IGH_DocumentObject => FindObject(id, topLevelOnly) as T;

        /// <summary>Every object is recomputed by each solution, so there is nothing to mark.</summary>
        public void ExpireSolution() { }

        public void NewSolution(bool expireAllObjects) => NewSolution(expireAllObjects, GH_SolutionMode.Default);

        /// <summary>Computes every param in wire order; a disabled document does not solve.</summary>
        public void NewSolution(bool expireAllObjects, GH_SolutionMode mode)
        {
            if (!Enabled || solving) return;
            solving = true;
            try
            {
                SolutionStart?.Invoke(this, new GH_SolutionEventArgs(TimeSpan.Zero));
                var watch = Stopwatch.StartNew();
                var done = new HashSet<IGH_Param>();
                foreach (var p in AllParams().ToList()) Compute(p, done);
                SolutionCount++;
                solving = false;
                SolutionEnd?.Invoke(this, new GH_SolutionEventArgs(watch.Elapsed));
            }
            finally { solving = false; }
        }

        static void Compute(IGH_Param p, HashSet<IGH_Param> done)
        {
            if (!done.Add(p)) return;
            foreach (var s in p.Sources) Compute(s, done);
            (p as IGH_Collector)?.CollectData();
        }

        public void Dispose()
        {
            Objects.Clear();
        }
    }
}

namespace Grasshopper.Kernel.Attributes { internal static class Placeholder { } }
namespace Grasshopper.Kernel.Geometry { internal static class Placeholder { } }
namespace Grasshopper.Kernel.Undo { internal static class Placeholder { } }
namespace Grasshopper.Documentation { internal static class Placeholder { } }
namespace Grasshopper.GUI { internal static class Placeholder { } }
namespace Grasshopper.GUI.Canvas.DocumentObjects { internal static class Placeholder { } }
