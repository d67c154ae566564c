// STAND-IN for the host's Grasshopper SDK: data types ("goo") and data trees.
// Each goo wraps one value; CastTo/CastFrom convert between goo, plain values and text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Point = Rhino.Geometry.Point;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        bool CastTo<Q>(out Q target);
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        bool IsReferencedGeometry { get; }
        Guid ReferenceID { get; set; }
    }

    internal interface IGH_RawGoo
    {
        object RawValue { get; }
        bool CastFrom(object source);
    }

    public abstract class GH_Goo<T> : IGH_Goo, IGH_RawGoo
    {
        protected GH_Goo() { }
        protected GH_Goo(T value) { Value = value; }

        public T Value { get; set; }

        object IGH_RawGoo.RawValue => Value;

        public virtual bool CastTo<Q>(out Q target)
        {
            if (Convert(Value, typeof(Q), out var result)) { target = (Q)result; return true; }
            target = default;
            return false;
        }

        /// <summary>Takes the value of another goo, a plain value or its text.</summary>
        public virtual bool CastFrom(object source)
        {
            if (source is IGH_Goo goo) source = GooFactory.RawValue(goo);
            if (!Convert(source, typeof(T), out var result)) return false;
            Value = (T)result;
            return true;
        }

        static bool Convert(object value, System.Type type, out object result)
        {
            result = null;
            if (value == null) return false;
            if (type.IsInstanceOfType(value)) { result = value; return true; }
            if (type == typeof(GeometryBase)) { result = GooFactory.ToGeometry(value); return result != null; }
            try
            {
                if (type == typeof(Guid)) { result = Guid.Parse(value.ToString()); return true; }
                if (type == typeof(string)) { result = System.Convert.ToString(value, CultureInfo.InvariantCulture); return true; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                {
                    result = System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (FormatException) { }
            catch (InvalidCastException) { }
            catch (OverflowException) { }
            return false;
        }

        public override string ToString() => System.Convert.ToString(Value, CultureInfo.InvariantCulture) ?? "";
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }

        /// <summary>The id of the Rhino object this geometry was picked from; empty when internal.</summary>
        public Guid ReferenceID { get; set; }
        public bool IsReferencedGeometry => ReferenceID != Guid.Empty;
    }

    public class GH_Number : GH_Goo<double> { public GH_Number() { } public GH_Number(double v) : base(v) { } }
    public class GH_Integer : GH_Goo<int> { public GH_Integer() { } public GH_Integer(int v) : base(v) { } }
    public class GH_Boolean : GH_Goo<bool> { public GH_Boolean() { } public GH_Boolean(bool v) : base(v) { } }
    public class GH_String : GH_Goo<string> { public GH_String() { } public GH_String(string v) : base(v) { } }
    public class GH_Time : GH_Goo<DateTime> { public GH_Time() { } public GH_Time(DateTime v) : base(v) { } }
    public class GH_Colour : GH_Goo<Color> { public GH_Colour() { } public GH_Colour(Color v) : base(v) { } }
    public class GH_Guid : GH_Goo<Guid> { public GH_Guid() { } public GH_Guid(Guid v) : base(v) { } }

    public class GH_Point : GH_GeometricGoo<Point3d> { public GH_Point() { } public GH_Point(Point3d v) : base(v) { } }
    public class GH_Vector : GH_GeometricGoo<Vector3d> { public GH_Vector() { } public GH_Vector(Vector3d v) : base(v) { } }
    public class GH_Plane : GH_GeometricGoo<Plane> { public GH_Plane() { } public GH_Plane(Plane v) : base(v) { } }
    public class GH_Curve : GH_GeometricGoo<Curve> { public GH_Curve() { } public GH_Curve(Curve v) : base(v) { } }
    public class GH_Brep : GH_GeometricGoo<Brep> { public GH_Brep() { } public GH_Brep(Brep v) : base(v) { } }
    public class GH_Surface : GH_GeometricGoo<Brep> { public GH_Surface() { } public GH_Surface(Brep v) : base(v) { } }
    public class GH_Mesh : GH_GeometricGoo<Mesh> { public GH_Mesh() { } public GH_Mesh(Mesh v) : base(v) { } }
    /// <summary>
    /// This holds a Mesh in this stub, unlike Grasshopper, where GH_SubD wraps a SubD.
    /// </summary>
    public class GH_SubD : GH_GeometricGoo<Mesh> { public GH_SubD() { } public GH_SubD(Mesh v) : base(v) { } }
    public class GH_Box : GH_GeometricGoo<Box> { public GH_Box() { } public GH_Box(Box v) : base(v) { } }
    public class GH_Circle : GH_GeometricGoo<Circle> { public GH_Circle() { } public GH_Circle(Circle v) : base(v) { } }
    public class GH_Arc : GH_GeometricGoo<Arc> { public GH_Arc() { } public GH_Arc(Arc v) : base(v) { } }
    public class GH_Line : GH_GeometricGoo<Line> { public GH_Line() { } public GH_Line(Line v) : base(v) { } }
    /// <summary>A rectangle, held as its closed outline.</summary>
    public class GH_Rectangle : GH_GeometricGoo<Curve> { public GH_Rectangle() { } public GH_Rectangle(Curve v) : base(v) { } }

    /// <summary>Wraps plain values and geometry in the goo type that fits them.</summary>
    internal static class GooFactory
    {
        public static object RawValue(IGH_Goo goo) => goo is IGH_RawGoo raw ? raw.RawValue : goo;

        public static IGH_Goo Wrap(object value) => value switch
        {
            IGH_Goo g => g,
            double d => new GH_Number(d),
            int i => new GH_Integer(i),
            bool b => new GH_Boolean(b),
            string s => new GH_String(s),
            DateTime t => new GH_Time(t),
            Color c => new GH_Colour(c),
            Guid id => new GH_Guid(id),
            Point3d p => new GH_Point(p),
            Point p => new GH_Point(p.Location),
            Vector3d v => new GH_Vector(v),
            Plane pl => new GH_Plane(pl),
            Box bx => new GH_Box(bx),
            Circle ci => new GH_Circle(ci),
            Arc a => new GH_Arc(a),
            Line l => new GH_Line(l),
            Curve cv => new GH_Curve(cv),
            Brep br => new GH_Brep(br),
            Mesh m => new GH_Mesh(m),
            _ => null
        };

        /// <summary>Rhino geometry for a value, as baking and casting need it; null when there is none.</summary>
        public static GeometryBase ToGeometry(object value) => value switch
        {
            GeometryBase g => g,
            Point3d p => new Point(p),
            Box b => b.ToBrep(),
            Circle c => c.ToNurbsCurve(),
            Arc a => a.ToNurbsCurve(),
            Line l => l.ToNurbsCurve(),
            _ => null
        };
    }
}

namespace Grasshopper.Kernel.Data
{
    public class GH_Path : IComparable<GH_Path>
    {
        public GH_Path(params int[] indices) { Indices = indices.Length == 0 ? new[] { 0 } : indices; }
        public int[] Indices { get; }
        public override string ToString() => "{" + string.Join(";", Indices) + "}";
        public override bool Equals(object obj) => obj is GH_Path p && p.Indices.SequenceEqual(Indices);
        public override int GetHashCode() => ToString().GetHashCode();

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(Indices.Length, other.Indices.Length); i++)
                if (Indices[i] != other.Indices[i]) return Indices[i].CompareTo(other.Indices[i]);
            return Indices.Length.CompareTo(other.Indices.Length);
        }
    }

    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
        void ClearData();
    }

    /// <summary>A data tree: items of T in branches, each under a path.</summary>
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : class, IGH_Goo
    {
        readonly SortedDictionary<GH_Path, List<T>> branches = new SortedDictionary<GH_Path, List<T>>();

        public IList<GH_Path> Paths => branches.Keys.ToList();
        public IList get_Branch(GH_Path path) => branches.TryGetValue(path, out var b) ? b : null;
        public int DataCount => branches.Values.Sum(b => b.Count);

        public void Append(T item, GH_Path path)
        {
            if (!branches.TryGetValue(path, out var b)) branches[path] = b = new List<T>();
            b.Add(item);
        }

        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => this.Where(i => !skipNulls || i != null);
        public void ClearData() => branches.Clear();

        public IEnumerator<T> GetEnumerator() => branches.Values.SelectMany(b => b).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
