/*
 * Extension methods that act on Grasshopper objects from an HDParamBase or an IGH_Param. Two of
 * them look up the parameter's component by ComponentId in its Grasshopper document, then bake its
 * geometry into the active Rhino document or change its preview visibility, and redraw. The other
 * three replace or clear a parameter's persistent data by calling methods by name through
 * Utility.InvokeMethod.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace FenvaTo.Extension
{
    public static class FenvaToExtension
    {
        public static void BakeGeometry(this HDParamBase Param, ObjectAttributes attr = null)
        {
            var ids = new List<Guid>();
            // Searches only top-level objects. If the component is missing or cannot be baked, the
            // call does nothing and does not redraw.
            var bakeDoc = Param.GHDoc.FindObject(Param.ComponentId, true) as IGH_BakeAwareObject;
            if (bakeDoc != null)
            {
                // Passing no attributes sends a null ObjectAttributes to the bake.
                bakeDoc.BakeGeometry(RhinoDoc.ActiveDoc, attr,ids);
                RhinoDoc.ActiveDoc.Views.Redraw();
            }

        }
        public static void MakeParamDisplayGeometry(this HDParamBase Param, bool isPreview)
        {
            // Does what OutputParam.DisplayGeometry does, but also redraws, and only when the
            // component was found.
            var previewDoc = Param.GHDoc.FindObject(Param.ComponentId, true) as IGH_PreviewObject;

            if (previewDoc != null)
            {
                previewDoc.Hidden = !isPreview;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        /// <summary>
        /// Clears before adding, so the list replaces the old persistent data instead of adding to
        /// it. Neither overload expires the solution.
        /// </summary>
        public static void SetParamData(this IGH_Param Param, List<object> data)
        {
            if (Param == null)
                return;
            Utility.InvokeMethod(Param, "Script_ClearPersistentData");
            Utility.InvokeMethod(Param, "Script_AddPersistentData", new object[] { data });

        }
        public static void SetParamData(this IGH_Param Param, object data)
        {
            if (Param == null)
                return;
            Utility.InvokeMethod(Param, "Script_ClearPersistentData");
            // Wraps the single value in a one-item list, so both overloads pass the same argument
            // shape.
            Utility.InvokeMethod(Param, "Script_AddPersistentData", new object[] { new List<object> { data } });
        }
        public static void ClearParamData(this IGH_Param Param)
        {
            Utility.InvokeMethod(Param, "Script_ClearPersistentData");
            // Unlike SetParamData, this expires the solution so the cleared value spreads
            // downstream.
            Param.ExpireSolution(true);
        }

    }
}
