/*
 * Extension methods that act on Grasshopper canvas objects found by Guid. They bake a component's
 * geometry into the active Rhino document, show or hide its preview, and replace or clear a
 * parameter's persistent data. Each method looks up the object in the Grasshopper document first
 * and does nothing if it is not found or lacks the needed interface.
 */
using Grasshopper;
using Grasshopper.Kernel;
using FenvaTo.Core.Base;
using Rhino;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;

namespace FenvaTo.Extension
{
    public static class Extension
    {
        public static void BakeGeometry(this HDParamBase Param, ObjectAttributes attr = null)
        {
            var list = new List<Guid>();
            // Bake geometry.
            var component = Param.GHDoc?.FindObject(Param.ComponentId, true);
            var obj = component as IGH_BakeAwareObject;
            if (obj != null)
            {
                // A null attr is passed through unchanged, so the component's own bake handles
                // default attributes.
                obj.BakeGeometry(RhinoDoc.ActiveDoc, attr, list);
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        public static void MakeParamDisplayGeometry(this HDParamBase Param, bool isPreview)
        {
            // Find the corresponding Param
            var component = Param.GHDoc.FindObject(Param.ComponentId, true);
            var obj = component as IGH_PreviewObject;
            if (obj != null)
            {
                // Hidden is the inverse of isPreview: passing true makes the preview visible.
                obj.Hidden = !isPreview;
                // Redraw viewport
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        public static void SetParamData(this GH_Document doc, Guid ParamId, object data)
        {
            var list = new List<object>() { data };
            // Wraps the single value in a one-item list so both overloads use the same path.
            SetParamData(doc, ParamId, list);
        }

        public static void SetParamData(this GH_Document doc, Guid ParamId, List<object> data)
        {
            // 查找文档中的参数对象
            var scriptObj = doc.FindObject(ParamId, true);
            if (scriptObj == null) return;

            // 使用方法名字符串绕过公开 API
            Utility.InvokeMethod(scriptObj, "Script_ClearPersistentData");
            Utility.InvokeMethod(scriptObj, "Script_AddPersistentData", data);
        }

        public static void ClearData(this GH_Document doc, Guid ParamId)
        {
            // 查找文档中的参数对象
            var scriptObj = doc.FindObject(ParamId, true);
            if (scriptObj == null) return;

            // 使用方法名字符串绕过公开 API
            Utility.InvokeMethod(scriptObj, "Script_ClearPersistentData");
            Utility.InvokeMethod(scriptObj, "Script_AddPersistentData", new List<object>());
            if (scriptObj is IGH_Param param)
            {
                // Persistent data is reset above, but this also empties the current volatile data.
                param.VolatileData.ClearData();
            }
        }
    }
}
