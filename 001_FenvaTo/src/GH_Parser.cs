/*
 * Reads a Grasshopper definition into an HDGHDocument and picks out which of its objects act as
 * user-facing inputs and which act as results. Load finds the Grasshopper plug-in through Rhino,
 * opens the file and passes the wrapped document to Parse. Parse gathers inputs and outputs, sorts
 * each list by Order, and sets preview visibility from the display mode. It then attaches groups
 * and stores both lists on the document before calling EnsureGuidTable. Both lists are gated by
 * type names in GHParserConfig, each param is built by HDParamCreater, and a few input branches
 * also write values back into the Grasshopper objects.
 */
using Grasshopper;
using Grasshopper.GUI.MRU;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Components;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Plugin;
using FenvaTo.Core;
using FenvaTo.Core.Base;
using FenvaTo.Extension;
using FenvaTo.Generic;
using Rhino;
using Rhino.PlugIns;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenvaTo
{
    /// <summary>
    /// Grasshopper解析器
    /// </summary>  
    public sealed class GH_Parser
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public GH_Parser()
        {

        }

        /// <summary>
        /// 获取FenvaTo文档 
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="Config">解析配置</param>
        /// <param name="Mode">显示模式</param>
        /// <param name="IsDeleteMru">是否删除MRU</param>
        /// <returns>FenvaTo文档</returns>
        /// <exception cref="FileNotFoundException">如果文件不存在</exception>
        public HDGHDocument Load(string filePath, GHParserConfig? Config = null, HGHDisplayMode Mode = HGHDisplayMode.Output, bool IsDeleteMru = true)
        {
            // The path is checked before Rhino or Grasshopper is touched, so a missing file never
            // causes the plug-in to be loaded.
            if (!File.Exists(filePath)) { throw new FileNotFoundException($"File {filePath} not found"); }

            // Installed plug-ins are keyed by id with their name as the value; the name comparison
            // ignores case, and only the first match is used below.
            var plugins = PlugIn.GetInstalledPlugIns().ToList().Where(item => item.Value.ToLower() == "grasshopper").ToList();
            if (plugins.Count == 0) { throw new Exception("Grasshopper is not installed"); }

            // Fetching the plug-in object by that id should yield Grasshopper's script interface;
            // any other result is treated as failure, and DisableBanner runs before any document
            // is opened.
            var obj = RhinoApp.GetPlugInObject(plugins[0].Key);
            if (obj is not GH_RhinoScriptInterface eph) { throw new Exception("Grasshopper plugin not found"); }
            eph.DisableBanner();

            // GH_DocumentIO reads the file, and Document is left null when it cannot be read,
            // which the next check turns into an exception.
            GH_DocumentIO document = new();
            document.Open(filePath);

            GH_Document? doc = document.Document;
            if (doc == null) { throw new InvalidOperationException($"File not found:{filePath}"); }
            // Storing the caller's path on the document makes the recent-files lookup below
            // compare against exactly this string.
            doc.FilePath = filePath;

            if (IsDeleteMru)
            {
                // The match is an exact, case-sensitive string comparison, and only the first
                // matching record is removed.
                var mruItem = Instances.MruServer.Records.Where(item => item.FilePath == doc.FilePath).FirstOrDefault();
                if (mruItem != null)
                {
                    Instances.MruServer.Records.Remove(mruItem);
                }
            }
            return Parse(new HDGHDocument(doc), Config, Mode);
        }

        /// <summary>
        /// 解析器
        /// </summary>
        /// <param name="hd_doc">输入输出文件</param>
        /// <param name="Config">解析配置</param>
        /// <param name="Mode">显示模式,仅仅输出/输入输出</param>
        /// <returns>输入输出文件</returns>
        public HDGHDocument Parse(HDGHDocument hd_doc,  GHParserConfig? Config = null, HGHDisplayMode Mode = HGHDisplayMode.Output)
        {
            Config ??= GHParserConfig.Default;
            // GetInputParam already sorts by Name, and OrderBy is a stable sort, so params with
            // equal Order stay in name order; e.g. names "b" and "a" both with Order 1 come out as
            // "a" then "b".
            var inputParams = GetInputParam(hd_doc, Config).OrderBy(item => item.Order).ToList();
            // Outputs are viewed as HDParamBase so one AssignGroupsToParams serves both lists; the
            // cast back to OutputParam when storing succeeds because every element was created as
            // an OutputParam.
            var outputParams = GetOutputParam(hd_doc, Config).OrderBy(item => item.Order).Cast<HDParamBase>().ToList();
            // These id lists drive preview visibility below, where each object's InstanceGuid is
            // looked up in them.
            var inputGuids = inputParams.Select(item => item.ComponentId).ToList();
            var outputGuids = outputParams.Select(item => item.ComponentId).ToList();
            var grps = GetGroupParams(hd_doc);


            // Every preview object is hidden first, so in None mode all previews stay hidden; only
            // objects whose instance id appears in the chosen lists are shown again.
            for (var i = 0; i < hd_doc.GHDoc.ObjectCount; i++)
            {
                var obj = hd_doc.GHDoc.Objects[i];
                var guid = obj.InstanceGuid;
                if (obj is IGH_PreviewObject pre)
                {
                    pre.Hidden = true;
                    // Web mode shows the same objects as Output mode.
                    if (Mode == HGHDisplayMode.Output || Mode == HGHDisplayMode.Web)
                    {
                        pre.Hidden = !outputGuids.Contains(guid);
                    }
                    else if (Mode == HGHDisplayMode.InputAndOutput)
                    {
                        pre.Hidden = !inputGuids.Contains(guid) && !outputGuids.Contains(guid);
                    }
                }
            }


            // Groups are attached by mutating the existing param objects, after visibility has
            // already been decided.
            inputParams = AssignGroupsToParams(inputParams, grps);
            outputParams = AssignGroupsToParams(outputParams, grps);

            hd_doc.InputParams = inputParams;
            hd_doc.OutputParams = outputParams.Cast<OutputParam>().ToList();
            // Called only once both lists, with their groups, have been stored on the document.
            hd_doc.EnsureGuidTable();
            return hd_doc;
        }

        /// <summary>
        /// 为参数关联分组,并返回关联分组的参数
        /// </summary>
        /// <param name="inputParams">参数列表</param>
        /// <param name="groups">分组</param>
        /// <returns>参数</returns>
        public List<HDParamBase> AssignGroupsToParams(List<HDParamBase> inputParams, List<HDGroupParam> groups)
        {
            // A null param list yields a new empty list; a null group list returns the params
            // unchanged with no groups set.
            if (inputParams == null || groups == null) { return inputParams ?? new List<HDParamBase>(); }

            // 创建参数的快速查找表
            var paramDict = inputParams.ToDictionary(p => p.ComponentId, p => p);

            // 遍历组并匹配参数
            foreach (var group in groups)
            {
                // Null groups and groups without member ids are skipped rather than failing.
                if (group?.ParamIds == null) { continue; }

                foreach (var componentId in group.ParamIds)
                {
                    // Ids in a group that match no param are ignored. A param listed in several
                    // groups keeps the last one: an id in G1 and then G2 ends with Group = G2.
                    if (paramDict.TryGetValue(componentId, out var param))
                    {
                        param.Group = group;
                    }
                }
            }
            // The same list instance is returned; its params were changed in place.
            return inputParams;
        }

        /// <summary>
        /// Walks every document object and turns those that feed data into the graph without
        /// receiving any into input params, returning them sorted by Name.
        /// </summary>
        private List<HDParamBase> GetInputParam(HDGHDocument hd_doc, GHParserConfig Config)
        {
            List<HDParamBase> inputParams = new List<HDParamBase>();
            for (int i = 0; i < hd_doc.GHDoc.ObjectCount; i++)
            {
                var obj = hd_doc.GHDoc.Objects[i];
                // Class generics are invariant, so this test matches only objects whose type
                // derives from GH_Param<IGH_Goo>. Such a param is skipped when nothing reads from
                // it or when something feeds it; typed params like Param_Number fall through to
                // their own branches.
                if (obj is GH_Param<IGH_Goo> && (((GH_Param<IGH_Goo>)obj).Recipients.Count == 0 || ((GH_Param<IGH_Goo>)obj).SourceCount != 0))
                {
                    continue;
                }

                // The filter uses the short type name without namespace, so an object whose type
                // is not listed in AcceptInputs is skipped even if its wiring qualifies.
                if (Config.AcceptInputs.Contains(obj.GetType().Name) == false)
                {
                    continue;
                }

                // The type checks run top to bottom and the first matching branch wins. A gradient
                // counts as an input only when its first output is wired to something.
                if (obj is GH_GradientControl ghgc)
                {
                    if (ghgc.Params.Output[0].Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateGradientParam(ghgc, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is GH_ValueList valueList)
                {
                    // A value list has no incoming wires to check, so only downstream use is
                    // required; CheckList mode builds a check-list param, and every other mode
                    // builds a single-choice value-list param.
                    if (valueList.Recipients.Count != 0)
                    {
                        if (valueList.ListMode != GH_ValueListMode.CheckList)
                        {
                            var p = HDParamCreater.CreateValueListParam(valueList, hd_doc);
                            inputParams.Add(p);
                        }
                        else
                        {
                            var p = HDParamCreater.CreateCheckListParam(valueList, hd_doc);
                            inputParams.Add(p);
                        }
                    }
                }
                else if (obj is Param_Integer item)
                {
                    // Plain params use one rule: no incoming wires and at least one recipient. A
                    // number param typed in by hand and wired onward qualifies, while one fed by
                    // another component is an intermediate and is skipped.
                    if (item.SourceCount == 0 && item.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateIntParam(item, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Number item2)
                {
                    if (item2.SourceCount == 0 && item2.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateNumberParam(item2, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_String item3)
                {
                    if (item3.SourceCount == 0 && item3.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateStringParam(item3, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Time item4)
                {
                    if (item4.SourceCount == 0 && item4.Recipients.Count != 0)
                    { 
                        var p = HDParamCreater.CreateTimeParam(item4, hd_doc);
                        inputParams.Add(p);
                    }
                }      
                else if (obj is GH_Panel item5)
                {
                    if (item5.SourceCount == 0 && item5.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreatePanelParam(item5, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is GH_BooleanToggle item6)
                {
                    // Toggles, sliders, swatches and buttons are judged only by whether something
                    // reads from them.
                    if (item6.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateBoolParam(item6, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Boolean item7)
                {
                    if (item7.SourceCount == 0 && item7.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateBoolParam(item7, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is GH_NumberSlider item8)
                {
                    if (item8.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateNumberSliderParam(item8, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_FilePath item9)
                {
                    if (item9.SourceCount == 0 && item9.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateFilePathParam(item9, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Vector item10)
                {
                    if (item10.SourceCount == 0 && item10.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateVectorParam(item10, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Colour item11)
                {
                    if (item11.SourceCount == 0 && item11.Recipients.Count != 0)
                    {
                        HDColorParam itemData = HDParamCreater.CreateColorParam(item11, hd_doc);
                        // The colour held by the created param is written back into the
                        // Grasshopper param, so the document and the parsed param start from the
                        // same value.
                        item11.SetParamData(itemData.RawVal);
                        inputParams.Add(itemData);
                    }
                }
                else if (obj is Param_Box item12)
                {
                    if (item12.SourceCount == 0 && item12.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateBoxParam(item12, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Brep item13)
                {
                    if (item13.SourceCount == 0 && item13.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateBrepParam(item13, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Curve item14)
                {
                    if (item14.SourceCount == 0 && item14.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateCurveParam(item14, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Rectangle item15)
                {
                    if (item15.SourceCount == 0 && item15.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateRectangleParam(item15, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Arc item16)
                {
                    if (item16.SourceCount == 0 && item16.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateArcParam(item16, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Circle item17)
                {
                    if (item17.SourceCount == 0 && item17.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateCircleParam(item17, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Line item18)
                {
                    if (item18.SourceCount == 0 && item18.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateLineParam(item18, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Guid item19)
                {
                    if (item19.SourceCount == 0 && item19.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateGuidParam(item19, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Point item20)
                {
                    if (item20.SourceCount == 0 && item20.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreatePointParam(item20, hd_doc);
                        inputParams.Add(p);              
                    }
                }
                else if (obj is Param_Surface item21)
                {
                    if (item21.SourceCount == 0 && item21.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateSurfaceParam(item21, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Mesh item22)
                {
                    if (item22.SourceCount == 0 && item22.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateMeshParam(item22, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is Param_Geometry item23)
                {
                    // This branch sits after the specific geometry types, so it only sees objects
                    // that matched none of the branches above.
                    if (item23.SourceCount == 0 && item23.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateGeometryParam(item23, hd_doc);
                        inputParams.Add(p);
                    }
                }
                else if (obj is GH_ColourSwatch item24)
                {
                    if (item24.Recipients.Count != 0)
                    {
                        var itemData = HDParamCreater.CreateColorParam(item24, hd_doc);
                        // As with the colour param, the swatch is set to the colour the created
                        // param holds.
                        item24.SwatchColour = itemData.RawVal;
                        inputParams.Add(itemData);
                    }
                }
                else if (obj is GH_ButtonObject item25)
                {
                    if (item25.Recipients.Count != 0)
                    {
                        var p = HDParamCreater.CreateButtonObjectParam(item25, hd_doc);
                        inputParams.Add(p);
                    }
                }
            }
            // Sorting by Name here gives Parse's later stable sort by Order a deterministic
            // tie-break.
            return inputParams.OrderBy(item => item.Name).ToList();
        }

        /// <summary>
        /// Builds one group param per plain GH_Group in the document.
        /// </summary>
        private List<HDGroupParam> GetGroupParams(HDGHDocument hd_doc)
        {
            // The exact type comparison excludes subclasses of GH_Group. AsOrdered keeps the
            // document's object order, so a param in several groups gets the same group on every
            // load; CreateGroupParam runs on worker threads.
            return hd_doc.GHDoc.Objects.AsParallel().AsOrdered().Where(item => item.GetType() == typeof(GH_Group)).Cast<GH_Group>().Select(item => HDParamCreater.CreateGroupParam(item, hd_doc)).ToList();
        }

        /// <summary>
        /// Collects result objects: accepted components whose first input is wired, and accepted
        /// params that receive data but pass it nowhere; it returns them sorted by Name.
        /// </summary>
        private List<OutputParam> GetOutputParam(HDGHDocument hd_doc, GHParserConfig Config)
        {
            List<OutputParam> outputParams = new List<OutputParam>();
            for (int i = 0; i < hd_doc.GHDoc.ObjectCount; i++)
            {
                var obj = hd_doc.GHDoc.Objects[i];
                // Only objects whose short type name appears in AcceptOutput are considered.
                if (Config.AcceptOutput.Contains(obj.GetType().Name) == false)
                {
                    continue;
                }

                if (obj is GH_CustomPreviewComponent asc) // 自定义预览组件
                {
                    // This runs before the wiring checks, so every accepted custom preview is
                    // included in rendering even if it does not become an output.
                    asc.IncludeInRender = true;
                }

                if (obj is GH_Component component)
                {
                    // Only the first input is examined; a component counts as an output when that
                    // input has at least one source.
                    if (component.Params.Input[0].SourceCount != 0)
                    {
                        outputParams.Add(HDParamCreater.CreateOutputParam(component, hd_doc));
                    }
                }
                else if (obj is IGH_Param paramGoo)
                {
                    // This is the reverse of the input rule: a terminal param has data coming in
                    // and nothing downstream.
                    if (paramGoo.SourceCount != 0 && paramGoo.Recipients.Count == 0)
                    {
                        var param = HDParamCreater.CreateOutputParam(paramGoo, hd_doc);
                        // A nickname that is empty or only whitespace is replaced by the class
                        // name, e.g. "  " becomes "Param_Number"; any other nickname is kept
                        // untrimmed.
                        param.Name = paramGoo.NickName.Trim() == "" ? paramGoo.GetType().Name : paramGoo.NickName;
                        param.IsDisplay = true;
                        outputParams.Add(param);
                    }
                }
            }
            // Sorting by Name here gives Parse's later stable sort by Order a deterministic
            // tie-break.
            return outputParams.OrderBy(item => item.Name).ToList();
        }
    }
}
