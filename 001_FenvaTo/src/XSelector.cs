/*
 * Asks the user in Rhino to pick objects of one kind, or a file, and returns the results as a
 * List<object>. Each geometry method takes IsSingle: true calls the getter's single-pick method
 * and false its multi-pick method. A null result adds nothing, so callers get an empty list
 * instead of null. GetGuidReference calls RhinoGet directly and returns object ids, not
 * Grasshopper goo. GetFilePath shows an open-file dialog and returns the chosen path.
 */
using Grasshopper.Getters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FenvaTo
{
    public class XSelector
    {
        /// <summary>
        /// This is the only method that uses a getter instance instead of static calls. Both
        /// branches configure it the same way before prompting.
        /// </summary>
        public static List<object> GetPointReference(bool IsSingle)
        {
            List<object> points = new List<object>();
            // Used only as the seed value passed to RecreateSetup in both branches.
            Point3d point3D = Point3d.Origin;
            GH_PointGetter gH_PointGetter = new GH_PointGetter();

            if (IsSingle)
            {
                // AcceptPreselected and RecreateSetup are set before GetPoint, so the prompt runs
                // with this setup.
                gH_PointGetter.AcceptPreselected = true;
                gH_PointGetter.RecreateSetup(new GH_Point(point3D));
                GH_Point singlepoint = gH_PointGetter.GetPoint();

                // A null pick leaves the list empty rather than adding a null entry.
                if (singlepoint != null)
                {
                    points.Add(singlepoint);
                }
            }
            else
            {
                gH_PointGetter.AcceptPreselected = true;
                gH_PointGetter.RecreateSetup(new GH_Point(point3D));
                // Same setup as the single branch, then the multi-point prompt.
                List<GH_Point> multipoints = gH_PointGetter.GetPoints();
                if (multipoints != null)
                {
                    // AddRange accepts a List<GH_Point> here because IEnumerable<T> is covariant
                    // for reference types. The same applies to every AddRange below.
                    points.AddRange(multipoints);
                }
            }

            return points;
        }

        /// <summary>
        /// Returns zero or more GH_Curve items from the static curve getter.
        /// </summary>
        public static List<object> GetCurveReference(bool IsSingle)
        {
            List<object> ls = new List<object>();
            if (IsSingle)
            {
                // Only a non-null curve is added, so the single branch yields zero or one element.
                GH_Curve crv = GH_CurveGetter.GetCurve();

                if (crv != null)
                {
                    ls.Add(crv);
                }

            }
            else
            {
                // A null list adds nothing; an empty list also leaves the result empty.
                List<GH_Curve> crvs = GH_CurveGetter.GetCurves();
                if (crvs != null)
                {
                    ls.AddRange(crvs);
                }
            }

            return ls;
        }

        /// <summary>
        /// Returns zero or more GH_Brep items, following the same single and multi pattern.
        /// </summary>
        public static List<object> GetBrepReference(bool IsSingle)
        {
            List<object> ls = new List<object>();
            if (IsSingle)
            {
                GH_Brep brep = GH_BrepGetter.GetBrep();

                if (brep != null)
                {
                    ls.Add(brep);
                }

            }
            else
            {
                // A null list from GetBreps leaves the result empty.
                List<GH_Brep> breps = GH_BrepGetter.GetBreps();
                if (breps != null)
                {
                    ls.AddRange(breps);
                }
            }
            return ls;
        }
        /// <summary>
        /// Returns zero or more GH_Mesh items from the static mesh getter.
        /// </summary>
        public static List<object> GetMeshReference(bool IsSingle)
        {
            List<object> ls = new List<object>();
            if (IsSingle)
            {
                GH_Mesh mesh = GH_MeshGetter.GetMesh();

                if (mesh != null)
                {
                    ls.Add(mesh);
                }

            }
            else
            {
                // A null list from GetMeshes adds nothing.
                List<GH_Mesh> meshs = GH_MeshGetter.GetMeshes();
                if (meshs != null)
                {
                    ls.AddRange(meshs);
                }
            }
            return ls;
        }

        /// <summary>
        /// Returns zero or more GH_Box items from the static box getter.
        /// </summary>
        public static List<object> GetBoxReference(bool IsSingle)
        {
            List<object> ls = new List<object>();
            if (IsSingle)
            {
                GH_Box box = GH_BoxGetter.GetBox();

                if (box != null)
                {
                    ls.Add(box);
                }

            }
            else
            {
                // A null list from GetBoxes adds nothing.
                List<GH_Box> boxs = GH_BoxGetter.GetBoxes();
                if (boxs != null)
                {
                    ls.AddRange(boxs);
                }
            }
            return ls;
        }
        /// <summary>
        /// Returns zero or more GH_Rectangle items from the static rectangle getter.
        /// </summary>
        public static List<object> GetRectangleReference(bool IsSingle)
        {
            List<object> ls = new List<object>();
            if (IsSingle)
            {
                GH_Rectangle rectangle = GH_RectangleGetter.GetRectangle();

                if (rectangle != null)
                {
                    ls.Add(rectangle);
                }

            }
            else
            {
                // A null list from GetRectangles adds nothing.
                List<GH_Rectangle> rectangles = GH_RectangleGetter.GetRectangles();
                if (rectangles != null)
                {
                    ls.AddRange(rectangles);
                }
            }
            return ls;
        }


        /// <summary>
        /// Returns zero or more GH_Arc items from the static arc getter.
        /// </summary>
        public static List<object> GetArcReference(bool IsSingle)
        {
            List<object> ls = new List<object>();

            if (IsSingle)
            {
                GH_Arc arc = GH_ArcGetter.GetArc();
                if (arc != null)
                {
                    ls.Add(arc);
                }
            }
            else
            {
                // A null list from GetArcs adds nothing.
                List<GH_Arc> arcs = GH_ArcGetter.GetArcs();
                if (arcs != null)
                {
                    ls.AddRange(arcs);
                }
            }
            return ls;
        }

        /// <summary>
        /// Returns zero or more GH_Circle items from the static circle getter.
        /// </summary>
        public static List<object> GetCircleReference(bool IsSingle)
        {
            List<object> ls = new List<object>();

            if (IsSingle)
            {
                GH_Circle circle = GH_CircleGetter.GetCircle();
                if (circle != null)
                {
                    ls.Add(circle);
                }
            }
            else
            {
                // A null list from GetCircles adds nothing.
                List<GH_Circle> circles = GH_CircleGetter.GetCircles();
                if (circles != null)
                {
                    ls.AddRange(circles);
                }
            }
            return ls;
        }

        /// <summary>
        /// Returns zero or more GH_Vector items from the static vector getter.
        /// </summary>
        public static List<object> GetVectorReference(bool IsSingle)
        {
            List<object> ls = new List<object>();
            if (IsSingle)
            {
                GH_Vector vector = GH_VectorGetter.GetVector();

                if (vector != null)
                {
                    ls.Add(vector);
                }

            }
            else
            {
                // A null list from GetVectors adds nothing.
                List<GH_Vector> vectors = GH_VectorGetter.GetVectors();
                if (vectors != null)
                {
                    ls.AddRange(vectors);
                }
            }
            return ls;
        }

        /// <summary>
        /// Returns zero or more GH_Line items from the static line getter.
        /// </summary>
        public static List<object> GetLineRerfence(bool IsSingle)
        {
            List<object> lines = new List<object>();
            if (IsSingle)
            {
                GH_Line cline = GH_LineGetter.GetLine();

                if (cline != null)
                {
                    lines.Add(cline);
                }

            }
            else
            {
                // A null list from GetLines adds nothing.
                List<GH_Line> clines = GH_LineGetter.GetLines();
                if (clines != null)
                {
                    lines.AddRange(clines);
                }
            }
            return lines;
        }

        /// <summary>
        /// Returns zero or more GH_Surface items from the static surface getter.
        /// </summary>
        public static List<object> GetSurfaceReference(bool IsSingle)
        {
            List<object> ls = new List<object>();

            if (IsSingle)
            {
                GH_Surface surface = GH_SurfaceGetter.GetSurface();
                if (surface != null)
                {
                    ls.Add(surface);
                }
            }
            else
            {
                // A null list from GetSurfaces adds nothing.
                List<GH_Surface> surfaces = GH_SurfaceGetter.GetSurfaces();
                if (surfaces != null)
                {
                    ls.AddRange(surfaces);
                }
            }
            return ls;
        }

        /// <summary>
        /// Items are typed as IGH_GeometricGoo, so a single list can mix any geometric kinds the
        /// getter returns.
        /// </summary>
        public static List<object> GetGeometryReference(bool IsSingle)
        {
            List<object> geometries = new List<object>();
            if (IsSingle)
            {
                IGH_GeometricGoo geometry = GH_GeometryGetter.GetGeometry();

                if (geometry != null)
                {
                    geometries.Add(geometry);
                }

            }
            else
            {
                // A null list from GetGeometries adds nothing.
                List<IGH_GeometricGoo> clines = GH_GeometryGetter.GetGeometries();
                if (clines != null)
                {
                    geometries.AddRange(clines);
                }
            }
            return geometries;
        }
        /// <summary>
        /// The elements are System.Guid values boxed into object, not Grasshopper goo wrappers.
        /// Callers must cast them to Guid.
        /// </summary>
        public static List<object> GetGuidReference(bool IsSingle) {

            List<object> guids = new List<object>();

            if (IsSingle)
            {
                ObjRef objRef = null;
                // An id is added only when the call returns Result.Success and objRef is non-null.
                if (RhinoGet.GetOneObject("Guid to reference", true, ObjectType.None, out objRef) == Result.Success)
                {
                    if (objRef != null)
                        guids.Add(objRef.ObjectId);
                }
            }
            else
            {
                // Starts as an empty array, and objRefs is read only after a successful result.
                ObjRef[] objRefs = new ObjRef[0];
                if (RhinoGet.GetMultipleObjects("Guids to reference", true, ObjectType.None, out objRefs) == Result.Success)
                {
                    foreach (ObjRef objRef in objRefs)
                    {
                        // Each ObjectId is boxed into the list in pick order.
                        guids.Add(objRef.ObjectId);
                    }
                }
            }

            return guids;
        }

        /// <summary>
        /// Returns zero or more GH_Plane items from the static plane getter.
        /// </summary>
        public static List<object> GetPlaneReference(bool IsSingle)
        {
            List<object>  planes = new List<object>();
            if (IsSingle)
            {
                GH_Plane plane = GH_PlaneGetter.GetPlane();
                if (plane != null)
                {
                    planes.Add(plane);
                }
            }
            else
            {
                // A null list from GetPlanes adds nothing.
                List<GH_Plane> clines = GH_PlaneGetter.GetPlanes();
                if (clines != null)
                {
                    planes.AddRange(clines);
                }
            }
            return planes;
        }

        /// <summary>
        /// Returns a list of at most one path string, taken from the dialog's FileName.
        /// </summary>
        public static List<object> GetFilePath() {
            List<object> files = new List<object>();
            OpenFileDialog dlg = new OpenFileDialog();
            // ShowDialog returns a nullable bool, and Value is true only when the user confirms a
            // file. Otherwise the list is returned empty.
            if (dlg.ShowDialog().Value) {
                files.Add(dlg.FileName);
            }
         return files;
        }
    }
}
