/*
 * Static helpers that ask the user in Rhino to pick geometry, object ids or paths, and return what
 * was picked as a List<object>. The geometry helpers hand the prompt to Grasshopper's getter
 * classes. IsSingle chooses between the single-pick and multi-pick calls. A null result from a
 * getter leaves the list empty. None of these methods returns null; a cancelled pick gives an
 * empty list.
 */
using Eto.Forms;
using Grasshopper.Getters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI;
using DialogResult = Eto.Forms.DialogResult;


namespace FenvaTo.Generic
{
    public class XSelector
    {
        #region Point Reference
        /// <summary>
        /// Unlike the other geometry helpers, this one sets up a GH_PointGetter instance before
        /// prompting.
        /// </summary>
        public static List<object> GetPointReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            Point3d ptd = Point3d.Origin;
            GH_PointGetter rgl = new GH_PointGetter();
            if (IsSingle)
            {
                // Both branches set up the getter the same way, accepting pre-selected objects and
                // seeding it with an origin GH_Point.
                rgl.AcceptPreselected = true;
                rgl.RecreateSetup(new GH_Point(Point3d.Origin));
                var gp = rgl.GetPoint();
                // One picked point gives a one-item list. Cancelling gives an empty list.
                if (gp != null)
                    refObjects.Add(gp);
            }
            else
            {
                rgl.AcceptPreselected = true;
                rgl.RecreateSetup(new GH_Point(Point3d.Origin));
                var lp = rgl.GetPoints();
                // AddRange copies each returned point as its own item, so picking three points
                // gives three items, not one nested list.
                if (lp != null)
                    refObjects.AddRange(lp);
            }

            return refObjects;
        }
        #endregion

        #region Curve Reference
        /// <summary>
        /// Curves follow the same single-or-multiple pattern through the static methods of
        /// GH_CurveGetter.
        /// </summary>
        public static List<object> GetCurveReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_CurveGetter.GetCurve();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_CurveGetter.GetCurves();
                // The items added are whatever the getter returns, one item per curve.
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion

        #region Brep Reference
        /// <summary>
        /// Same pattern as curves, using GH_BrepGetter. A null result from either call leaves the
        /// list empty.
        /// </summary>
        public static List<object> GetBrepReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_BrepGetter.GetBrep();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_BrepGetter.GetBreps();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion

        #region Mesh Reference
        /// <summary>
        /// Same pattern, using GH_MeshGetter. Picking three meshes gives a list of three items.
        /// </summary>
        public static List<object> GetMeshReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_MeshGetter.GetMesh();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_MeshGetter.GetMeshes();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion

        #region Box Reference
        /// <summary>
        /// Same pattern, using GH_BoxGetter for one box or many.
        /// </summary>
        public static List<object> GetBoxReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_BoxGetter.GetBox();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_BoxGetter.GetBoxes();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion

        #region Rectangle Reference
        /// <summary>
        /// Same pattern, using GH_RectangleGetter. The items are whatever that getter returns.
        /// </summary>
        public static List<object> GetRectangleReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_RectangleGetter.GetRectangle();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_RectangleGetter.GetRectangles();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Arc Reference
        /// <summary>
        /// Same pattern, using GH_ArcGetter for one arc or several.
        /// </summary>
        public static List<object> GetArcReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_ArcGetter.GetArc();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_ArcGetter.GetArcs();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Circle Reference
        /// <summary>
        /// Same pattern, using GH_CircleGetter.
        /// </summary>
        public static List<object> GetCircleReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_CircleGetter.GetCircle();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_CircleGetter.GetCircles();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Vector Reference
        /// <summary>
        /// Same pattern, using GH_VectorGetter. The returned values are added as they are.
        /// </summary>
        public static List<object> GetVectorReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_VectorGetter.GetVector();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_VectorGetter.GetVectors();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Line Reference
        /// <summary>
        /// Same pattern, using GH_LineGetter for one line or many.
        /// </summary>
        public static List<object> GetLineRerfence(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_LineGetter.GetLine();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_LineGetter.GetLines();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Surface Reference
        /// <summary>
        /// Same pattern, using GH_SurfaceGetter.
        /// </summary>
        public static List<object> GetSurfaceReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_SurfaceGetter.GetSurface();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_SurfaceGetter.GetSurfaces();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Geometry Reference
        /// <summary>
        /// Same pattern, using GH_GeometryGetter, so any kind of geometry that getter accepts can
        /// end up in the list.
        /// </summary>
        public static List<object> GetGeometryReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_GeometryGetter.GetGeometry();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_GeometryGetter.GetGeometries();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region Guid Reference
        /// <summary>
        /// Unlike the geometry helpers, this uses RhinoGet directly and returns the picked objects'
        /// Guids, not geometry.
        /// </summary>
        public static List<object> GetGuidReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = RhinoGet.GetOneObject("Guid to reference", true, ObjectType.None, out ObjRef tgc);
                // Any result other than Result.Success, such as cancel, leaves the list empty.
                if (gc == Result.Success)
                {
                    if (tgc != null)
                        refObjects.Add(tgc.ObjectId);
                }
            }
            else
            {
                var lgc = RhinoGet.GetMultipleObjects("Guids to reference", true, ObjectType.None, out ObjRef[] tlgc);
                if (lgc == Result.Success)
                {
                    // Adds one ObjectId for each picked object, in the order they are returned.
                    foreach (var item in tlgc)
                    {
                        refObjects.Add(item.ObjectId);
                    }

                }
            }
            return refObjects;
        }
        #endregion
        #region Plane Reference
        /// <summary>
        /// Same pattern as the geometry helpers, using GH_PlaneGetter.
        /// </summary>
        public static List<object> GetPlaneReference(bool IsSingle)
        {
            List<object> refObjects = new List<object>();
            if (IsSingle)
            {
                var gc = GH_PlaneGetter.GetPlane();
                if (gc != null)
                    refObjects.Add(gc);
            }
            else
            {
                var lgc = GH_PlaneGetter.GetPlanes();
                if (lgc != null)
                    refObjects.AddRange(lgc);
            }
            return refObjects;
        }
        #endregion
        #region FilePath Reference
        /// <summary>
        /// Shows an Eto open-file dialog that is modal to the application's main form and returns
        /// at most one path.
        /// </summary>
        public static List<object> GetFilePath()
        {
            List<object> refObjects = new List<object>();

            OpenFileDialog ofd = new OpenFileDialog();
            // Only an OK result adds the chosen FileName. Any other result gives an empty list.
            if (ofd.ShowDialog(Application.Instance.MainForm) == DialogResult.Ok)
            {
                refObjects.Add(ofd.FileName);
            }


            return refObjects;
        }
        #endregion
        #region FolderPath Reference
        /// <summary>
        /// Shows an Eto folder dialog that is modal to the main form. On OK it returns the chosen
        /// Directory as the only item.
        /// </summary>
        public static List<object> GetFolderPath()
        {
            List<object> refObjects = new List<object>();

            SelectFolderDialog ofd = new SelectFolderDialog();
            if (ofd.ShowDialog(Application.Instance.MainForm) == DialogResult.Ok)
            {
                refObjects.Add(ofd.Directory);
            }


            return refObjects;
        }
        #endregion
    }

}
