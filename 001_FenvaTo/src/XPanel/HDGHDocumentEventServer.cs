/*
 * Links Rhino document objects to Grasshopper input parameters, so that adding, deleting or
 * undeleting a referenced Rhino object expires the parameter that references it, and an undo or
 * redo recomputes the whole Grasshopper document. The constructor subscribes to the static Rhino
 * events at once, and the instance stays subscribed until UnRegisterEvent or Dispose runs.
 * CreateTable fills GuidTable from the persistent data of the input parameters. Each object event
 * then looks up the changed id through ContainObject and expires the matching parameter. Enabled
 * gates every handler.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using FenvaTo;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace XPanel
{
    public class HDGHDocumentEventServer
    {
        public HDGHDocument hdGHDoc { get; set; }

        /// <summary>
        /// key is param guid, values are referenced rhino object guids
        /// </summary>
        public Dictionary<Guid, List<Guid>> GuidTable = new Dictionary<Guid, List<Guid>>();

        /// <summary>
        /// When false, the undo/redo handler and ExpireObject return without acting, but the events
        /// stay subscribed and still arrive.
        /// </summary>
        public bool Enabled { get; set; } = true;


        public HDGHDocumentEventServer(HDGHDocument hd_doc)
        {
            hdGHDoc = hd_doc;
            // Subscription happens here, so calling RegisterEvent again without unregistering
            // first would attach each handler twice, and each event would then be handled twice.
            RegisterEvent();
        }

        public void RegisterEvent()
        {
            RhinoDoc.AddRhinoObject += RhinoDoc_AddRhinoObject;
            RhinoDoc.DeleteRhinoObject += RhinoDoc_DeleteRhinoObject;
            RhinoDoc.UndeleteRhinoObject += RhinoDoc_UndeleteRhinoObject;
            // These events are static, so the handlers fire for changes in any Rhino document, not
            // only one tied to hdGHDoc.
            Command.UndoRedo += Command_UndoRedo;
        }

        /// <summary>
        /// Removing a delegate that is not attached does nothing in .NET, so calling this more than
        /// once does no harm.
        /// </summary>
        public void UnRegisterEvent()
        {
            RhinoDoc.AddRhinoObject -= RhinoDoc_AddRhinoObject;
            RhinoDoc.DeleteRhinoObject -= RhinoDoc_DeleteRhinoObject;
            RhinoDoc.UndeleteRhinoObject -= RhinoDoc_UndeleteRhinoObject;
            Command.UndoRedo -= Command_UndoRedo;
        }

        private void Command_UndoRedo(object sender, UndoRedoEventArgs e)
        {
            if (Enabled)
            {
                // The recompute only runs when the Grasshopper document itself is enabled. Passing
                // true expires every object, not only the ones already expired.
                if (hdGHDoc.GHDoc.Enabled)
                {
                    hdGHDoc.GHDoc.NewSolution(true);
                }
            }
        }

        private void RhinoDoc_UndeleteRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            // Add, delete and undelete all go through the same lookup, so only ids already
            // recorded in GuidTable cause any expiry.
            ExpireObject(e.ObjectId);
        }

        private void RhinoDoc_DeleteRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            ExpireObject(e.ObjectId);
        }

        private void RhinoDoc_AddRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            ExpireObject(e.ObjectId);
        }

        /// <summary>
        /// Inserts or replaces the list for the parameter; the list is stored by reference, not
        /// copied.
        /// </summary>
        public void Update(Guid ParamId, List<Guid> ParamIds)
        {
            // ParamIds must not be null, because ContainObject calls Contains on every stored
            // list.
            GuidTable[ParamId] = ParamIds;
        }

        /// <summary>
        /// Follows the same rule as Update.
        /// </summary>
        public void Add(Guid ParamId, List<Guid> ParamIds)
        {
            Update(ParamId, ParamIds);
        }

        public void Remove(Guid ParamId)
        {
            // A key that is not present is ignored, and no exception is thrown.
            GuidTable.Remove(ParamId);
        }

        public void Clear()
        {
            GuidTable.Clear();
        }

        public void EnsureTable()
        {
            // The table is always rebuilt from scratch, even when it already holds entries.
            CreateTable();
        }

        public void CreateTable()
        {
            // Clearing first drops parameters that no longer reference any Rhino object.
            GuidTable.Clear();
            for (int i = 0; i < hdGHDoc.InputParams.Count; i++)
            {
                var p = hdGHDoc.InputParams[i];
                // The id is searched among top-level objects only. If nothing is found or the
                // object is not a parameter, ids stays empty and nothing is recorded.
                var c = hdGHDoc.GHDoc.FindObject<IGH_Param>(p.ComponentId, true);
                var ids = new List<Guid>();
                if (c != null)
                {
                    // The type checks run in order and the first match wins. Param_Geometry is
                    // tested last, so the more specific parameter types are taken before it. A
                    // parameter of any other type records nothing.
                    if (c is Grasshopper.Kernel.Parameters.Param_Curve param_curve)
                    {
                        foreach (var g_obj in param_curve.PersistentData)
                        {
                            // Only values that refer to a Rhino object count, and ReferenceID is
                            // that object's id. Internalised values are skipped.
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Brep param_brep)
                    {
                        foreach (var g_obj in param_brep.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Mesh param_mesh)
                    {
                        foreach (var g_obj in param_mesh.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Line param_line)
                    {
                        foreach (var g_obj in param_line.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Circle param_circle)
                    {
                        foreach (var g_obj in param_circle.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Point param_point)
                    {
                        foreach (var g_obj in param_point.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Rectangle param_rectangle)
                    {
                        foreach (var g_obj in param_rectangle.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_SubD param_subd)
                    {
                        foreach (var g_obj in param_subd.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Arc param_arc)
                    {
                        foreach (var g_obj in param_arc.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Box param_box)
                    {
                        foreach (var g_obj in param_box.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Surface param_surface)
                    {
                        foreach (var g_obj in param_surface.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                    else if (c is Grasshopper.Kernel.Parameters.Param_Geometry param_geometry)
                    {
                        foreach (var g_obj in param_geometry.PersistentData)
                        {
                            if (g_obj.IsReferencedGeometry)
                            {
                                ids.Add(g_obj.ReferenceID);
                            }
                        }
                    }
                }

                // Parameters with no referenced objects get no entry. For example, a curve
                // parameter holding two referenced curves and one internalised curve is stored
                // with a list of two ids.
                if (ids.Count > 0)
                {
                    Update(p.ComponentId, ids);
                }
            }
        }

        /// <summary>
        /// Each stored list is scanned in turn until the id is found. If two parameters reference
        /// the same object, only the first in enumeration order is returned. Guid.Empty signals no
        /// match.
        /// </summary>
        public Guid ContainObject(Guid Id)
        {
            foreach (var p in GuidTable)
            {
                if (p.Value.Contains(Id))
                    return p.Key;
            }
            return Guid.Empty;
        }

        private void ExpireObject(Guid objectId)
        {
            // Returning here skips the table lookup entirely while the server is disabled.
            if (!Enabled) return;
            var target = ContainObject(objectId);
            if (target != Guid.Empty)
            {
                // The parameter is looked up again among top-level objects, because it may have
                // been removed from the document since the table was built.
                var o = hdGHDoc.GHDoc.FindObject(target, true);
                if (o != null)
                {
                    // Passing true expires the parameter and asks Grasshopper to run a new
                    // solution straight away.
                    o.ExpireSolution(true);
                }
            }
        }

        public void Dispose()
        {
            // After this the table is empty and no events are received. Reuse needs RegisterEvent
            // and CreateTable to be called again.
            GuidTable.Clear();
            UnRegisterEvent();
        }
    }
}
