/*
 * Opens a Grasshopper definition file, finds the objects that act as free inputs and as end
 * outputs, and sets which objects show a preview. Load checks that the file exists, LoadFile opens
 * it through GH_DocumentIO, and Parse runs the input scan and then the output scan. Parse then
 * walks every object again to set preview visibility by the display mode. Both scans filter by the
 * type-name lists in Config and skip nicknames that start with IGNORE_MARK. Each matched object is
 * wrapped by HDParamCreater, and each list is sorted by the wrappers' Index. The result bundles
 * the live document with both lists.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Components;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using FenvaTo.Resource;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace FenvaTo.Core
{
    public sealed class GH_Parser
    {
        /// <summary>
        /// This defaults to the shared GHParserConfig.Default object, so edits to that object's
        /// lists affect this parser unless a separate config is assigned.
        /// </summary>
        public GHParserConfig Config { get; set; } = GHParserConfig.Default;
        /// <summary>
        /// Any object whose nickname begins with this prefix is left out of both the input and the
        /// output scans. For example, a slider nicknamed "_seed" never becomes an input.
        /// </summary>
        public string IGNORE_MARK = "_";

        /// <summary>
        /// A missing path fails here with FileNotFoundException, before any Grasshopper loading
        /// starts. Mode is passed through to decide which previews stay visible.
        /// </summary>
        public HGH_Document Load(string filePath, HGHDisplayMode Mode = HGHDisplayMode.Output)
        {
            if (!System.IO.File.Exists(filePath))
            {
                throw new System.IO.FileNotFoundException("File " + filePath + " not found");
            }
            return LoadFile(filePath, Mode);
        }

        /// <summary>
        /// Inputs and outputs are collected first because the visibility pass needs their ids. In
        /// Output mode only output objects stay visible, and in InputAndOutput mode both inputs and
        /// outputs do. Any other mode leaves every preview hidden. For example, an object found
        /// only among the inputs is hidden in Output mode but shown in InputAndOutput mode.
        /// </summary>
        private HGH_Document Parse(GH_Document doc, HGHDisplayMode Mode = HGHDisplayMode.Output)
        {
            ObservableCollection<HDParamBase> inputs = GetInputParam(doc);
            ObservableCollection<OutputParam> outputs = GetOutputParam(doc);
            // Each wrapper's ComponentId is compared with the InstanceGuid of every document
            // object in the loop below.
            var inputIds = inputs.Select(item => item.ComponentId).ToList();
            var outputIds = outputs.Select(item => item.ComponentId).ToList();
            for (int i = 0; i < doc.ObjectCount; i++)
            {
                IGH_DocumentObject item = doc.Objects[i];
                var comId = item.InstanceGuid;
                // Only objects that have a preview are touched; other objects keep their state.
                if (item is IGH_PreviewObject preview)
                {
                    // Hiding first means a mode with no branch below ends with the preview hidden.
                    preview.Hidden = true;
                    if (Mode == HGHDisplayMode.Output)
                    {
                        preview.Hidden = !outputIds.Contains(comId);
                    }
                    else if (Mode == HGHDisplayMode.InputAndOutput)
                    {
                        preview.Hidden = !inputIds.Contains(comId) && !outputIds.Contains(comId);
                    }
                }
            }
            return new HGH_Document(doc, inputs, outputs);
        }

        /// <summary>
        /// A null Document after Open becomes an InvalidOperationException carrying the localized
        /// message with the path filled in. The catch rethrows whatever was raised, so callers see
        /// the same exception types.
        /// </summary>
        private HGH_Document LoadFile(string FilePath, HGHDisplayMode Mode = HGHDisplayMode.Output)
        {
            try
            {
                GH_DocumentIO docIo = new GH_DocumentIO();
                docIo.Open(FilePath);
                GH_Document doc = docIo.Document;
                if (doc is null) { throw new InvalidOperationException(string.Format(Lang.FileCouldNotOpenInfo, FilePath)); }
                // The path is stored on the opened document before parsing, so the document handed
                // back in the result carries it.
                doc.FilePath = FilePath;
                return Parse(doc, Mode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Each object must pass three gates. First, an object typed as GH_Param&lt;IGH_Goo&gt;
        /// with no recipients, or with any source, is dropped. Second, its lowercased type name
        /// must be in AcceptInputTypes. Third, its nickname must not start with IGNORE_MARK. It
        /// then goes to the branch for its type, and most branches also require no sources and at
        /// least one recipient. As a result, only unwired values that feed something become inputs,
        /// sorted by each wrapper's Index.
        /// </summary>
        private ObservableCollection<HDParamBase> GetInputParam(Grasshopper.Kernel.GH_Document doc)
        {
            List<HDParamBase> result = new List<HDParamBase>();
            for (int i = 0; i < doc.ObjectCount; i++)
            {
                var doObj = doc.Objects[i];
                // Only objects whose type is a GH_Param<IGH_Goo> are filtered here. The typed
                // branches below repeat the source and recipient checks for their own types.
                if (doObj is GH_Param<IGH_Goo> && ((doObj as GH_Param<IGH_Goo>).Recipients.Count == 0 || (doObj as GH_Param<IGH_Goo>).SourceCount > 0))
                {
                    continue;
                }
                if (Config.AcceptInputTypes.Contains(doObj.GetType().Name.ToLower()) && !doObj.NickName.StartsWith(IGNORE_MARK))
                {
                    // A gradient control counts as an input only when its first output parameter
                    // has a recipient. Without one it is skipped.
                    if (doObj is GH_GradientControl gradient)
                    {
                        if (gradient.Params.Output[0].Recipients.Count > 0)
                        {
                            HDGradientParam gradientPr = HDParamCreater.CreateGradientParam(gradient, doc);
                            result.Add(gradientPr);
                        }
                        // Continue ends the handling of this object whether or not a wrapper was
                        // made, so later branches never see it.
                        continue;
                    }
                    if (doObj is GH_ValueList valueList)
                    {
                        // A value list qualifies on its recipients alone. The mode then decides
                        // which wrapper it gets.
                        if (valueList.Recipients.Count > 0)
                        {
                            // CheckList mode maps to the check-list wrapper, and every other list
                            // mode maps to the value-list wrapper.
                            if (valueList.ListMode != GH_ValueListMode.CheckList)
                            {

                                HDValueListParam valueListPr = HDParamCreater.CreateValueListParam(valueList, doc);
                                result.Add(valueListPr);
                            }
                            else
                            {
                                HDCheckListParam ckeckListPr = HDParamCreater.CreateCheckListParam(valueList, doc);
                                result.Add(ckeckListPr);
                            }

                        }
                        continue;
                    }
                    if (doObj is Param_Integer intParam)
                    {
                        // This is the rule for plain parameters: nothing feeds it (SourceCount is
                        // 0) and something uses it (at least one recipient). For example, an
                        // unwired integer parameter that feeds a component qualifies, but the same
                        // parameter with an upstream wire does not.
                        if (intParam.SourceCount == 0 && intParam.Recipients.Count > 0)
                        {

                            HDIntParam intPr = HDParamCreater.CreateIntParam(intParam, doc);
                            result.Add(intPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Number numberParam)
                    {
                        if (numberParam.SourceCount == 0 && numberParam.Recipients.Count > 0)
                        {

                            HDNumberParam numberPr = HDParamCreater.CreateNumberParam(numberParam, doc);
                            result.Add(numberPr);
                        }
                        continue;
                    }
                    if (doObj is Param_String stringParam)
                    {
                        if (stringParam.SourceCount == 0 && stringParam.Recipients.Count > 0)
                        {
                            HDStringParam stringPr = HDParamCreater.CreateStringParam(stringParam, doc);
                            result.Add(stringPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Time timeParam)
                    {
                        if (timeParam.SourceCount == 0 && timeParam.Recipients.Count > 0)
                        {
                            HDTimeParam timePr = HDParamCreater.CreateTimeParam(timeParam, doc);
                            result.Add(timePr);
                        }
                        continue;
                    }
                    if (doObj is GH_Panel panelParam)
                    {
                        if (panelParam.SourceCount == 0 && panelParam.Recipients.Count > 0)
                        {
                            HDPanelParam panelPr = HDParamCreater.CreatePanelParam(panelParam, doc);
                            result.Add(panelPr);
                        }
                        continue;
                    }
                    // Toggles, like sliders and swatches below, are tested only on their recipient
                    // count.
                    if (doObj is GH_BooleanToggle boolParam)
                    {
                        if (boolParam.Recipients.Count > 0)
                        {
                            HDBoolParam boolPr = HDParamCreater.CreateBoolParam(boolParam, doc);
                            result.Add(boolPr);
                        }
                        continue;
                    }
                    if (doObj is GH_NumberSlider sliderParam)
                    {
                        if (sliderParam.Recipients.Count > 0)
                        {
                            HDNumberSliderParam slider = HDParamCreater.CreateNumberSliderParam(sliderParam, doc);
                            result.Add(slider);
                        }
                        continue;
                    }
                    if (doObj is Param_FilePath filePath)
                    {
                        if (filePath.SourceCount == 0 && filePath.Recipients.Count > 0)
                        {
                            HDFilePathParam filePathPr = HDParamCreater.CreateFilePathParam(filePath, doc);
                            result.Add(filePathPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Vector vectorParam)
                    {
                        if (vectorParam.SourceCount == 0 && vectorParam.Recipients.Count > 0)
                        {
                            HDVectorParam vectorPr = HDParamCreater.CreateVectorParam(vectorParam, doc);
                            result.Add(vectorPr);
                        }
                        continue;
                    }

                    if (doObj is Param_Colour colourParam)
                    {
                        if (colourParam.SourceCount == 0 && colourParam.Recipients.Count > 0)
                        {
                            HDColorParam colourPr = HDParamCreater.CreateColorParam(colourParam, doc);
                            // After wrapping, the wrapper's color is passed to SetParamData
                            // together with the parameter's InstanceGuid.
                            Extension.Extension.SetParamData(doc, colourParam.InstanceGuid, colourPr.RawVal.Color);
                            result.Add(colourPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Box boxParam)
                    {
                        if (boxParam.SourceCount == 0 && boxParam.Recipients.Count > 0)
                        {
                            HDBoxParam boxPr = HDParamCreater.CreateBoxParam(boxParam, doc);
                            result.Add(boxPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Brep brepParam)
                    {
                        if (brepParam.SourceCount == 0 && brepParam.Recipients.Count > 0)
                        {
                            HDBrepParam brepPr = HDParamCreater.CreateBrepParam(brepParam, doc);
                            result.Add(brepPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Curve curveParam)
                    {
                        if (curveParam.SourceCount == 0 && curveParam.Recipients.Count > 0)
                        {
                            HDCurveParam curvePr = HDParamCreater.CreateCurveParam(curveParam, doc);
                            result.Add(curvePr);
                        }
                        continue;
                    }
                    if (doObj is Param_Rectangle rectangleParam)
                    {
                        if (rectangleParam.SourceCount == 0 && rectangleParam.Recipients.Count > 0)
                        {
                            HDRectangleParam rectanglePr = HDParamCreater.CreateRectangleParam(rectangleParam, doc);
                            result.Add(rectanglePr);
                        }
                        continue;
                    }
                    if (doObj is Param_Arc arcParam)
                    {
                        if (arcParam.SourceCount == 0 && arcParam.Recipients.Count > 0)
                        {
                            HDArcParam arcPr = HDParamCreater.CreateArcParam(arcParam, doc);
                            result.Add(arcPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Circle circleParam)
                    {
                        if (circleParam.SourceCount == 0 && circleParam.Recipients.Count > 0)
                        {
                            HDCircleParam circlePr = HDParamCreater.CreateCircleParam(circleParam, doc);
                            result.Add(circlePr);
                        }
                        continue;
                    }
                    if (doObj is Param_Line lineParam)
                    {
                        if (lineParam.SourceCount == 0 && lineParam.Recipients.Count > 0)
                        {
                            HDLineParam linePr = HDParamCreater.CreateLineParam(lineParam, doc);
                            result.Add(linePr);
                        }
                        continue;
                    }
                    if (doObj is Param_Guid guidParam)
                    {
                        if (guidParam.SourceCount == 0 && guidParam.Recipients.Count > 0)
                        {
                            HDGuidParam guidPr = HDParamCreater.CreateGuidParam(guidParam, doc);

                            result.Add(guidPr);
                        }
                        continue;
                    }
                    if (doObj is Param_Point pointParam)
                    {
                        if (pointParam.SourceCount == 0 && pointParam.Recipients.Count > 0)
                        {
                            HDPointParam pointPr = HDParamCreater.CreatePointParam(pointParam, doc);

                            result.Add(pointPr);
                        }
                    }
                    if (doObj is Param_Surface surfaceParam)
                    {
                        if (surfaceParam.SourceCount == 0 && surfaceParam.Recipients.Count > 0)
                        {
                            HDSurfaceParam surfacePr = HDParamCreater.CreateSurfaceParam(surfaceParam, doc);
                            result.Add(surfacePr);
                        }
                        continue;
                    }
                    if (doObj is Param_Mesh meshParam)
                    {
                        if (meshParam.SourceCount == 0 && meshParam.Recipients.Count > 0)
                        {
                            HDMeshParam meshPr = HDParamCreater.CreateMeshParam(meshParam, doc);
                            result.Add(meshPr);
                        }
                        continue;
                    }
                    // Swatches reuse the color wrapper. The wrapper's color is then assigned to
                    // SwatchColour, so the swatch and the wrapper hold the same color.
                    if (doObj is GH_ColourSwatch swatchParam)
                    {
                        if (swatchParam.Recipients.Count > 0)
                        {
                            HDColorParam swatchPr = HDParamCreater.CreateColorParam(swatchParam, doc);
                            swatchParam.SwatchColour = swatchPr.RawVal.Color;

                            result.Add(swatchPr);
                        }
                        continue;
                    }
                }
            }
            // OrderBy is a stable sort, so wrappers with equal Index keep document object order.
            return new ObservableCollection<HDParamBase>(result.OrderBy(item => item.Index).ToList());
        }

        /// <summary>
        /// An object passes when its lowercased type name is in AcceptOutputTypes and its nickname
        /// lacks IGNORE_MARK. A component counts as an output when its first input has a source. A
        /// parameter counts when it is fed but feeds nothing, which makes it the end of a chain.
        /// The list is sorted by Index, with panels pushed behind the other parameter outputs.
        /// </summary>
        private ObservableCollection<OutputParam> GetOutputParam(GH_Document doc)
        {
            List<OutputParam> results = new List<OutputParam>();
            for (int i = 0; i < doc.ObjectCount; i++)
            {
                var doObj = doc.Objects[i];
                if (Config.AcceptOutputTypes.Contains(doObj.GetType().Name.ToLower()) && !doObj.NickName.StartsWith(IGNORE_MARK))
                {
                    // Custom preview components are flagged for render inclusion as soon as they
                    // pass the filter, whether or not they go on to become an output.
                    if (doObj is GH_CustomPreviewComponent item)
                    {
                        item.IncludeInRender = true;
                    }

                    if (doObj is GH_Component comp)
                    {
                        // Only the first input is checked. A component whose first input is
                        // unwired is skipped, and continue keeps every component away from the
                        // parameter branch.
                        if (comp.Params.Input[0].SourceCount > 0)
                        {
                            results.Add(HDParamCreater.CreateOutputParam(comp, doc));
                        }
                        continue;
                    }
                    if (doObj is IGH_Param param)
                    {
                        int index = 0;

                        // Panels get index 1000 and other parameters get 0. After the stable sort,
                        // a curve parameter (0) and a panel (1000) come out curve first.
                        if (doObj is GH_Panel)
                        {
                            index = 1000;
                        }

                        // A parameter that is fed but feeds nothing qualifies. One that both
                        // receives and sends data sits mid-chain and is skipped.
                        if (param.SourceCount > 0 && param.Recipients.Count == 0)
                        {
                            var output = HDParamCreater.CreateOutputParam(param, doc);
                            output.Index = index;
                            // A blank or whitespace-only nickname falls back to the runtime type
                            // name, such as "Param_Curve". Any other nickname is kept as it was,
                            // untrimmed.
                            output.Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName;
                            // Parameter outputs are marked for display here. Component outputs
                            // keep whatever IsDisplay the creator gave them.
                            output.IsDisplay = true;
                            results.Add(output);
                        }
                    }
                }
            }
            // The stable sort keeps document order among outputs that share an Index.
            return new ObservableCollection<OutputParam>(results.OrderBy(item => item.Index).ToList());
        }
    }
}
