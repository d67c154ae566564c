// STAND-IN for the host's Grasshopper SDK: the plug-in as Rhino installs it, its script
// interface, the recent-files list, reflection helper, and the getters that pick geometry.
// Getters answer with the objects selected in the active Rhino document, of the wanted kind,
// referencing them; nothing of that kind selected is a cancel (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.GUI.MRU;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper
{
    public static class Instances
    {
        public static GH_MRU_Server MruServer { get; } = new GH_MRU_Server();
    }

    public static class Utility
    {
        /// <summary>Calls the object's public instance method of that name with the arguments.</summary>
        public static object InvokeMethod(object target, string methodName) => InvokeMethod(target, methodName, new object[0]);

        public static object InvokeMethod(object target, string methodName, params object[] arguments)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments.Length);
            if (method == null) throw new MissingMethodException(target.GetType().Name, methodName);
            return method.Invoke(target, arguments);
        }
    }

    /// <summary>Installs Grasshopper in Rhino when constructed, as loading the plug-in does.</summary>
    public class GrasshopperPlugIn : Rhino.PlugIns.PlugIn
    {
        protected override object PlugInObject() => new Plugin.GH_RhinoScriptInterface();
    }
}

namespace Grasshopper.Plugin
{
    public class GH_RhinoScriptInterface
    {
        /// <summary>Whether the start-up banner is off.</summary>
        public static bool BannerDisabled { get; private set; }
        /// <summary>
        /// This stub only sets the flag that BannerDisabled reports; in Grasshopper the call stops
        /// the start-up banner from showing.
        /// </summary>
        public void DisableBanner() => BannerDisabled = true;
    }
}

namespace Grasshopper.GUI.MRU
{
    public class GH_MRU_Entry
    {
        public GH_MRU_Entry(string filePath) { FilePath = filePath; }
        public string FilePath { get; }
    }

    public class GH_MRU_Server
    {
        public List<GH_MRU_Entry> Records { get; } = new List<GH_MRU_Entry>();
        public void ClearMissingRecords() => Records.RemoveAll(r => !File.Exists(r.FilePath));
    }
}

namespace Grasshopper.Getters
{
    static class Picker
    {
        /// <summary>
        /// Unlike Grasshopper's getters, which prompt the user to pick objects in the Rhino
        /// viewports, every getter here prompts for nothing and reads the selection already present
        /// in the active document. One returns the first converted match of that selection.
        /// </summary>
        public static List<T> Many<T>(Func<GeometryBase, object> convert) where T : class, IGH_GeometricGoo
        {
            var picked = new List<T>();
            foreach (var obj in RhinoDoc.ActiveDoc.Objects.GetSelectedObjects())
            {
                var value = convert(obj.Geometry);
                if (value == null || !(GooFactory.Wrap(value) is IGH_GeometricGoo goo)) continue;
                var typed = Kernel.GH_Param<T>.Cast(goo);
                if (typed == null) continue;
                typed.ReferenceID = obj.Id;
                picked.Add(typed);
            }
            return picked.Count == 0 ? null : picked;
        }

        public static T One<T>(Func<GeometryBase, object> convert) where T : class, IGH_GeometricGoo => Many<T>(convert)?.First();

        public static object Shape<S>(GeometryBase g) => g is Curve c && c.Shape is S ? c.Shape : null;
        public static object Closed4(GeometryBase g) => g is Curve c && c.Shape == null && c.Points.Count == 5 && c.Points[0].Equals(c.Points[4]) ? c : null;
        public static object Location(GeometryBase g) => (g as Point)?.Location;
    }

    public class GH_PointGetter
    {
        public bool AcceptPreselected { get; set; }
        /// <summary>The point offered when nothing is picked; the stand-in always needs a pick.</summary>
        public GH_Point Default { get; private set; }
        public void RecreateSetup(GH_Point point) => Default = point;
        public GH_Point GetPoint() => Picker.One<GH_Point>(Picker.Location);
        public List<GH_Point> GetPoints() => Picker.Many<GH_Point>(Picker.Location);
    }

    public static class GH_CurveGetter
    {
        public static GH_Curve GetCurve() => Picker.One<GH_Curve>(g => g as Curve);
        public static List<GH_Curve> GetCurves() => Picker.Many<GH_Curve>(g => g as Curve);
    }

    public static class GH_BrepGetter
    {
        public static GH_Brep GetBrep() => Picker.One<GH_Brep>(g => g as Brep);
        public static List<GH_Brep> GetBreps() => Picker.Many<GH_Brep>(g => g as Brep);
    }

    public static class GH_MeshGetter
    {
        public static GH_Mesh GetMesh() => Picker.One<GH_Mesh>(g => g as Mesh);
        public static List<GH_Mesh> GetMeshes() => Picker.Many<GH_Mesh>(g => g as Mesh);
    }

    public static class GH_BoxGetter
    {
        public static GH_Box GetBox() => Picker.One<GH_Box>(g => (g as Brep)?.Box);
        public static List<GH_Box> GetBoxes() => Picker.Many<GH_Box>(g => (g as Brep)?.Box);
    }

    public static class GH_RectangleGetter
    {
        public static GH_Rectangle GetRectangle() => Picker.One<GH_Rectangle>(Picker.Closed4);
        public static List<GH_Rectangle> GetRectangles() => Picker.Many<GH_Rectangle>(Picker.Closed4);
    }

    public static class GH_ArcGetter
    {
        public static GH_Arc GetArc() => Picker.One<GH_Arc>(Picker.Shape<Arc>);
        public static List<GH_Arc> GetArcs() => Picker.Many<GH_Arc>(Picker.Shape<Arc>);
    }

    public static class GH_CircleGetter
    {
        public static GH_Circle GetCircle() => Picker.One<GH_Circle>(Picker.Shape<Circle>);
        public static List<GH_Circle> GetCircles() => Picker.Many<GH_Circle>(Picker.Shape<Circle>);
    }

    public static class GH_LineGetter
    {
        public static GH_Line GetLine() => Picker.One<GH_Line>(Picker.Shape<Line>);
        public static List<GH_Line> GetLines() => Picker.Many<GH_Line>(Picker.Shape<Line>);
    }

    /// <summary>A vector is picked as a point: the vector from the origin to it.</summary>
    public static class GH_VectorGetter
    {
        static object Vector(GeometryBase g) => g is Point p ? new Vector3d(p.Location.X, p.Location.Y, p.Location.Z) : (object)null;
        public static GH_Vector GetVector() => Picker.One<GH_Vector>(Vector);
        public static List<GH_Vector> GetVectors() => Picker.Many<GH_Vector>(Vector);
    }

    public static class GH_SurfaceGetter
    {
        public static GH_Surface GetSurface() => Picker.One<GH_Surface>(g => g as Brep);
        public static List<GH_Surface> GetSurfaces() => Picker.Many<GH_Surface>(g => g as Brep);
    }

    public static class GH_GeometryGetter
    {
        public static IGH_GeometricGoo GetGeometry() => Picker.One<IGH_GeometricGoo>(g => g);
        public static List<IGH_GeometricGoo> GetGeometries() => Picker.Many<IGH_GeometricGoo>(g => g);
    }

    /// <summary>A plane is picked as a point: the world XY plane through it.</summary>
    public static class GH_PlaneGetter
    {
        static object Plane(GeometryBase g) => g is Point p ? new Plane(p.Location) : (object)null;
        public static GH_Plane GetPlane() => Picker.One<GH_Plane>(Plane);
        public static List<GH_Plane> GetPlanes() => Picker.Many<GH_Plane>(Plane);
    }
}
