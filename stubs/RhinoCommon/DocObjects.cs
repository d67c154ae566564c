// STAND-IN for the host's RhinoCommon SDK: document objects and the document's tables.
// Adding geometry gives a new id; delete and undelete raise the static RhinoDoc events; select
// marks objects selected, which is what the pickers answer with.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint { None = 0, Point = 1, Curve = 4, Surface = 8, Brep = 16, Mesh = 32, AnyObject = 0xFFFFFFFF }

    public enum ObjectColorSource { ColorFromLayer, ColorFromObject }

    public class ObjectAttributes
    {
        public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
    }

    public class Layer
    {
        public string Name { get; set; } = "Default";
    }

    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
        }

        public Guid Id { get; } = Guid.NewGuid();
        public GeometryBase Geometry { get; }
        public ObjectAttributes Attributes { get; }
        public bool IsSelected { get; internal set; }
        public bool IsDeleted { get; internal set; }
    }

    public class ObjRef
    {
        public ObjRef(RhinoObject obj) { Object = obj; }
        public RhinoObject Object { get; }
        public Guid ObjectId => Object.Id;
    }

    public class RhinoObjectEventArgs : EventArgs
    {
        public RhinoObjectEventArgs(RhinoObject obj) { TheObject = obj; }
        public RhinoObject TheObject { get; }
        public Guid ObjectId => TheObject.Id;
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ViewTable
    {
        public RhinoView ActiveView { get; } = new RhinoView();
        /// <summary>How many times the views were redrawn.</summary>
        public int RedrawCount { get; private set; }
        public void Redraw() => RedrawCount++;
    }

    public class LayerTable
    {
        public Layer CurrentLayer { get; } = new Layer();
    }

    public class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc doc;
        readonly List<RhinoObject> objects = new List<RhinoObject>();

        internal ObjectTable(RhinoDoc doc) { this.doc = doc; }

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes = null)
        {
            if (geometry == null) return Guid.Empty;
            var obj = new RhinoObject(geometry, attributes);
            objects.Add(obj);
            doc.RaiseAdd(obj);
            return obj.Id;
        }

        /// <summary>A live object by id; deleted objects are not found.</summary>
        public RhinoObject Find(Guid id) => objects.FirstOrDefault(o => o.Id == id && !o.IsDeleted);

        public bool Delete(Guid id, bool quiet)
        {
            var obj = Find(id);
            if (obj == null) return false;
            obj.IsDeleted = true;
            obj.IsSelected = false;
            doc.RaiseDelete(obj);
            return true;
        }

        public int Delete(IEnumerable<Guid> ids, bool quiet) => ids.Count(id => Delete(id, quiet));

        public bool Undelete(Guid id)
        {
            var obj = objects.FirstOrDefault(o => o.Id == id && o.IsDeleted);
            if (obj == null) return false;
            obj.IsDeleted = false;
            doc.RaiseUndelete(obj);
            return true;
        }

        public bool Select(Guid id, bool select = true)
        {
            var obj = Find(id);
            if (obj == null) return false;
            obj.IsSelected = select;
            return true;
        }

        public int Select(IEnumerable<Guid> ids) => ids.Count(id => Select(id));

        public int UnselectAll()
        {
            var selected = GetSelectedObjects().ToList();
            selected.ForEach(o => o.IsSelected = false);
            return selected.Count;
        }

        public IEnumerable<RhinoObject> GetSelectedObjects() => objects.Where(o => o.IsSelected && !o.IsDeleted).ToList();

        public int Count => objects.Count(o => !o.IsDeleted);

        public IEnumerator<RhinoObject> GetEnumerator() => objects.Where(o => !o.IsDeleted).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
