/*
 * Opens a Grasshopper definition file, picks out the objects that act as free inputs and as
 * terminal outputs, and hides the preview of everything else. GHParser.Load opens the file, then
 * GetInputParam and GetOutputParam filter document objects by lowercased runtime type name and by
 * a nickname that does not start with the ignore mark, and pass each match to HDParamCreater. Both
 * results are sorted by Index. Each output becomes an OutputParam, which finds its object by id in
 * the owning GH_Document to switch its preview on or off or to bake its geometry into the active
 * Rhino document, replacing its previous bake.
 */
using Grasshopper.Documentation;
using Grasshopper.GUI.Canvas.DocumentObjects;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using FenvaTo.Component;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;

namespace FenvaTo
{
    /// <summary>
    /// Every property change, not only IsDisplay, goes through OnPropertyChanged, so setting
    /// AutoBake, Data or IsGroup also reapplies the current preview visibility to the Grasshopper
    /// object.
    /// </summary>
    public class OutputParam : INotifyPropertyChanged
    {
        private bool autoBake = false;
        public string Name { get; set; } = "";
        /// <summary>
        /// Set only by the constructors; BakeGeometry and DisplayGeometry call Owner.FindObject, so
        /// a null owner makes them throw.
        /// </summary>
        public GH_Document Owner { get; private set; }
        /// <summary>
        /// InstanceGuid of the object in Owner that this output stands for; every lookup in this
        /// class goes through it.
        /// </summary>
        public Guid ComponentId { get; set; }
        /// <summary>
        /// Sort key used by GetOutputParam; for plain parameters it is set to 0, or to 1000 for
        /// panels so they come last.
        /// </summary>
        public int Index { get; set; }
        public bool AutoBake { get => autoBake; set { autoBake = value; OnPropertyChanged("AutoBake"); } }
        /// <summary>
        /// Private backing store for Data; the public Data setter is what raises the change
        /// notification.
        /// </summary>
        object data { get; set; }
        public object Data { get => data; set { data = value; OnPropertyChanged("Data"); } }
        bool isGroup { get; set; }
        public bool IsGroup { get => isGroup; set { isGroup = value; OnPropertyChanged("IsGroup"); } }
        public Type ComponentType { get; set; }
        /// <summary>
        /// 用来绑定显示或者隐藏
        /// </summary>
        public bool IsDisplay { 
            // Setting this hides or shows the object's preview, because the setter goes through
            // OnPropertyChanged, which calls DisplayGeometry with the new value.
            get => isdisplay;
            set
            {
                isdisplay = value;
                this.OnPropertyChanged("IsDisplay");
            }
        }
        /// <summary>
        /// Starts true, so a change to any other property before IsDisplay is set shows the
        /// object's preview.
        /// </summary>
        bool isdisplay = true;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Runs even when the new value equals the old one. DisplayGeometry runs first, so the
        /// Hidden flag and viewport redraw are already applied when subscribers are notified.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            DisplayGeometry(IsDisplay);
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Ids of the Rhino objects created by the last BakeGeometry call; the next call deletes
        /// them first, so at most one baked copy tracked by this list exists at a time.
        /// </summary>
        List<Guid> bakeGeometrys = new List<Guid>();
        /// <summary>
        /// Leaves ComponentId and ComponentType unset; they must be assigned before BakeGeometry or
        /// DisplayGeometry can find the intended object.
        /// </summary>
        public OutputParam(GH_Document owner)
        {
            Owner = owner;
        }
        public OutputParam(Guid componentId, Type componentType, GH_Document owner)
        {
            ComponentId = componentId;
            ComponentType = componentType;
            Owner = owner;
        }

        /// <summary>
        /// Works on RhinoDoc.ActiveDoc throughout: it removes the objects from the previous bake,
        /// asks the Grasshopper object to bake again onto the current layer, records the new ids
        /// and redraws.
        /// </summary>
        public void BakeGeometry()
        {
            // 获取当前活动图层
            Layer currentLayer = RhinoDoc.ActiveDoc.Layers.CurrentLayer;
            // New objects go on the current layer and take their colour from their own attributes
            // rather than from the layer.
            Rhino.DocObjects.ObjectAttributes attr = new Rhino.DocObjects.ObjectAttributes();
            attr.LayerIndex = currentLayer.Index;
            attr.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
            // 将几何体烘焙到Rhino文档中
            if (bakeGeometrys.Count != 0)
            {
                // The second argument asks for quiet deletion; only ids recorded by this instance
                // are passed.
                RhinoDoc.ActiveDoc.Objects.Delete(bakeGeometrys, true);

            }
            // Cleared whether or not every delete succeeded, so the list only describes the bake
            // that follows.
            bakeGeometrys.Clear();
            // The search includes top-level objects only. If nothing is found or the object cannot
            // bake, the old geometry is still removed and the list stays empty.
            IGH_BakeAwareObject component = Owner.FindObject(ComponentId, true) as IGH_BakeAwareObject;
            if (component != null)
            {
                // The component appends the ids of the objects it adds to bakeGeometrys, which is
                // how the next call knows what to delete.
                component.BakeGeometry(RhinoDoc.ActiveDoc, attr, bakeGeometrys);
            }
            // Redraws even when nothing was baked, so removed geometry disappears from the views.
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Hidden is the inverse of isPreview; if the id does not resolve to a preview-capable
        /// object, nothing changes and no redraw happens.
        /// </summary>
        public void DisplayGeometry(bool isPreview)
        {
            if (Owner.FindObject(ComponentId, true) is IGH_PreviewObject component)
            {
                component.Hidden = !isPreview;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }
    }

    public class GHParser
    {
        /// <summary>
        /// Objects whose nickname starts with this prefix are skipped both as inputs and as
        /// outputs.
        /// </summary>
        private static readonly string IGNORE_MARK = "_";
        /// <summary>
        /// Entries are matched against obj.GetType().Name.ToLower(), so they must be lowercase
        /// exact type names; a derived type with another name is rejected even though it would pass
        /// the is checks below. The getter builds a new list on every access, which here means once
        /// per document object.
        /// </summary>
        List<string> AcceptInputTypes
        {
            get
            {
                return new List<string>
                {
                    "param_arc",
                    "gh_booleantoggle",
                    "gh_colourswatch",
                    "param_box",
                    "param_brep",
                    "param_circle",
                    "param_colour",
                    "param_curve",
                    "param_filepath",
                    "param_geometry",
                    "gh_gradientcontrol",
                    "param_guid",
                    "param_integer",
                    "param_line",
                    "param_time",
                    "param_mesh",
                    "param_number",
                    "gh_numberslider",
                    "gh_panel",
                    "param_point",
                    "param_rectangle",
                    "param_string",
                    "param_surface",
                    "gh_valuelist",
                    "param_vector",
                };
            }
        }
        /// <summary>
        /// Mixes parameter types with component types; components are handled by the GH_Component
        /// branch in GetOutputParam and plain parameters by the IGH_Param branch.
        /// </summary>
        List<string> AcceptOutputTypes
        {
            get
            {
                return new List<string>
                {
                    "param_curve",
                    "param_mesh",
                    "param_brep",
                    "param_point",
                    "gh_panel",
                    "param_box",
                    "param_surface",
                    "param_geometry",
                    "param_circle",
                    "param_line",
                    "param_rectangle",
                    "param_arc",
                    "gh_custompreviewcomponent",
                    "gh_texttagcomponent",
                    "gh_texttag3dcomponent",
                    "component_vectordisplay",
                    "component_vectordisplay2",
                };
            }
        }
        public string FilePath { get; set; } = "";
        public GHParser(string filePath)
        {
            // Fails early with FileNotFoundException so Load is never attempted on a missing path.
            if (!System.IO.File.Exists(filePath))
            {
                throw new System.IO.FileNotFoundException($"File {filePath} not found");
            }
            FilePath = filePath;
        }
        /// <summary>
        /// 获取输入参数
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private ObservableCollection<HDParamBase> GetInputParam(GH_Document doc)
        {
            List<HDParamBase> resultInputs = new List<HDParamBase>();
            var objCount = doc.ObjectCount;
            for (int i = 0; i < objCount; i++)
            {
                var obj = doc.Objects[i];
                // Each branch below applies its own rule about wiring; an accepted type that
                // matches no branch is dropped.
                if (AcceptInputTypes.Contains(obj.GetType().Name.ToLower()) && !obj.NickName.StartsWith(IGNORE_MARK))
                {
                    if (obj is GH_GradientControl gradientControl)
                    {
                        // Requires the gradient's first output to feed something; this reads
                        // Output[0] without a count check.
                        if (gradientControl.Params.Output[0].Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateGradientParam(gradientControl, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is GH_ValueList valueList)
                    {
                        if (valueList.Recipients.Count != 0)
                        {
                            // Check-list mode allows several selected items, so it gets its own
                            // creator; every other mode goes through the value-list creator.
                            if (valueList.ListMode != GH_ValueListMode.CheckList)
                            {
                                var inputItem = HDParamCreater.CreateValueListParam(valueList, doc);
                                resultInputs.Add(inputItem);
                            }
                            else
                            {
                                var inputItem = HDParamCreater.CreateCheckListParam(valueList, doc);
                                resultInputs.Add(inputItem);
                            }
                        }
                    }
                    else if (obj is Param_Integer integerParam)
                    {
                        // A parameter counts as an input only when nothing feeds it and it feeds
                        // something. For example, a number parameter wired from a slider has
                        // SourceCount 1 and is skipped, and the slider itself becomes the input.
                        if (integerParam.SourceCount == 0 && integerParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateIntParam(integerParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Number numParam)
                    {
                        if (numParam.SourceCount == 0 && numParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateNumberParam(numParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_String stringParam)
                    {
                        if (stringParam.SourceCount == 0 && stringParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateStringParam(stringParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Time timeParam)
                    {
                        if (timeParam.SourceCount == 0 && timeParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateTimeParam(timeParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is GH_Panel panelParam)
                    {
                        if (panelParam.SourceCount == 0 && panelParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreatePanelParam(panelParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is GH_BooleanToggle booleanParam)
                    {
                        // Toggles, sliders, swatches, value lists and gradients have no input
                        // sources, so only their recipients are checked.
                        if (booleanParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateBoolParam(booleanParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is GH_NumberSlider slider)
                    {
                        if (slider.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateNumberSliderParam(slider, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_FilePath filePathParam)
                    {
                        if (filePathParam.SourceCount == 0 && filePathParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateFilePathParam(filePathParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Vector vectorParam)
                    {
                        if (vectorParam.SourceCount == 0 && vectorParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateVectorParam(vectorParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Colour colorParam)
                    {
                        if (colorParam.SourceCount == 0 && colorParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateColorParam(colorParam, doc);
                            // The colour held by the created item's Data is passed back with the
                            // parameter to HGH_Document.SetParamData.
                            HGH_Document.SetParamData(colorParam, inputItem.Data.Color);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Box boxParam)
                    {
                        if (boxParam.SourceCount == 0 && boxParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateBoxParam(boxParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Brep brepParam)
                    {
                        if (brepParam.SourceCount == 0 && brepParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateBrepParam(brepParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Curve curveParam)
                    {
                        if (curveParam.SourceCount == 0 && curveParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateCurveParam(curveParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Rectangle rectangleParam)
                    {
                        if (rectangleParam.SourceCount == 0 && rectangleParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateRectangleParam(rectangleParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Arc arcParam)
                    {
                        if (arcParam.SourceCount == 0 && arcParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateArcParam(arcParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Circle circleParam)
                    {
                        if (circleParam.SourceCount == 0 && circleParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateCircleParam(circleParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Line lineParam)
                    {
                        if (lineParam.SourceCount == 0 && lineParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateLineParam(lineParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Guid intParam)
                    {
                        if (intParam.SourceCount == 0 && intParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateGuidParam(intParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Point pointParam)
                    {
                        if (pointParam.SourceCount == 0 && pointParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreatePointParam(pointParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Surface surfaceParam)
                    {
                        if (surfaceParam.SourceCount == 0 && surfaceParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateSurfaceParam(surfaceParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is Param_Mesh meshParam)
                    {
                        if (meshParam.SourceCount == 0 && meshParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateMeshParam(meshParam, doc);
                            resultInputs.Add(inputItem);
                        }
                    }
                    else if (obj is GH_ColourSwatch colorSwatchParam)
                    {
                        if (colorSwatchParam.Recipients.Count != 0)
                        {
                            var inputItem = HDParamCreater.CreateColorParam(colorSwatchParam, doc);
                            // Writes the created item's colour into the swatch itself.
                            colorSwatchParam.SwatchColour = inputItem.Data.Color;
                            resultInputs.Add(inputItem);
                        }
                    }
                }
            }
            // OrderBy is stable, so items with equal Index keep document order.
            return new ObservableCollection<HDParamBase>( resultInputs.OrderBy(item => item.Index).ToList());
        }
        /// <summary>
        /// 获取输出参数
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private ObservableCollection<OutputParam> GetOutputParam(GH_Document doc)
        {
            // Despite its name this list holds the outputs.
            List<OutputParam> resultInputs = new List<OutputParam>();
            var objCount = doc.ObjectCount;
            for (int i = 0; i < objCount; i++)
            {
                var obj = doc.Objects[i];
                if (AcceptOutputTypes.Contains(obj.GetType().Name.ToLower()) && !obj.NickName.StartsWith(IGNORE_MARK))
                {
                    if (obj is GH_Component component)
                    {
                        // A display component is an output only when its first input is wired;
                        // this reads Input[0] without a count check.
                        if (component.Params.Input[0].SourceCount != 0)
                        {
                            resultInputs.Add(HDParamCreater.CreateOutputParam(component, doc));
                        }
                    }
                    else if (obj is IGH_Param param)
                    {
                        // Index 0 for ordinary parameters and 1000 for panels puts panels after
                        // every parameter that keeps its Index of 0.
                        var index = 0;
                        if (obj is GH_Panel)
                        {
                            index = 1000;
                        }
                        // Only wired-in, dead-end parameters count as outputs. For example, a
                        // curve parameter fed by a component and connected to nothing is taken; if
                        // it also fed another component it would be skipped.
                        if (param.SourceCount != 0 && param.Recipients.Count == 0)
                        {
                            var inputItem = HDParamCreater.CreateOutputParam(param, doc);
                            inputItem.Index = index;
                            resultInputs.Add(inputItem);
                        }
                    }
                }
            }
            return new ObservableCollection<OutputParam>(resultInputs.OrderBy(item => item.Index).ToList());
        }

        /// <summary>
        /// Inputs and outputs are collected before the hiding loop, because that loop needs their
        /// ids to know which objects to leave alone.
        /// </summary>
        public HGH_Document Load()
        {
            GH_DocumentIO docIO = new GH_DocumentIO();
            // The result of Open is not checked; a failed open is detected through a null Document
            // below.
            docIO.Open(this.FilePath);
            var doc = docIO.Document;
            if (doc == null)
            {
                throw new System.InvalidOperationException($"File {FilePath} could not be open");
            }
            var inputParams = GetInputParam(doc);
            var outputParams = GetOutputParam(doc);
            // Plain lists, so each Contains below is a linear scan.
            var inputIds = inputParams.Select(item => item.ComponentId).ToList();
            var outputsIds = outputParams.Select(item => item.ComponentId).ToList();
            var count = doc.ObjectCount;
            for (int i = 0; i < count; i++)
            {
                var obj = doc.Objects[i];
                if (inputIds.Contains(obj.InstanceGuid) || outputsIds.Contains(obj.InstanceGuid))
                {
                    continue;
                }
                // Every other preview-capable object is hidden, so only exposed inputs and outputs
                // can still draw; their own Hidden flags are left as saved in the file.
                if (obj is IGH_PreviewObject previewObject)
                {
                    previewObject.Hidden = true;
                }
            }
            // The loaded GH_Document and both sorted collections are handed to HGH_Document
            // together.
            return new HGH_Document(doc, inputParams, outputParams);
        }
    }
}
