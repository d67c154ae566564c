/*
 * Wraps a Grasshopper document so that an outside interface can drive it through observable input
 * and output parameter objects. Any input parameter change arrives through the static
 * NotifyBase.PropertyChanged_Static event. The matching canvas object in this document is updated,
 * and if the document is enabled a new solve starts on a thread-pool thread. The document's solve
 * start and end events are relayed as this class's own events, and at each solve end the text of
 * panel and generic outputs is copied back into OutputParams. Getters read solved volatile data by
 * component id, and Dispose detaches the static handler before disposing the document.
 */
namespace FenvaTo
{
    using FenvaTo.Core.Info;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Rhino;
    using Rhino.Display;
    using Rhino.DocObjects;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Parameters;
    using Grasshopper.Kernel.Special;
    using Grasshopper.Kernel.Types;

    using Rhino.Geometry;

    using FenvaTo.Generic;
    using FenvaTo.Core;
    using FenvaTo.Core.Base;
    using FenvaTo.Extension;

    public class HGH_Document : NotifyBase, IDisposable
    {
        private TimeSpan durationTime;
        private GH_PreviewMode displayMode = GH_PreviewMode.Shaded;
        private bool isRunning;
        private bool isEnabled;
        /// <summary>
        /// Per-instance lock, so solves of this one document run one after another while solves of
        /// different wrappers can overlap.
        /// </summary>
        private readonly object solutionLock = new object();

        public GH_PreviewMode DisplayMode
        {
            get => displayMode;
            set
            {
                // The document is updated before SetProperty, so the redraw raised through
                // PropertyChanged shows the new mode; any mode other than Disabled also forces
                // preview on.
                GH_Doc.PreviewMode = value;
                GH_Doc.ForcePreview(value != GH_PreviewMode.Disabled);
                SetProperty(value, ref displayMode, nameof(DisplayMode));
            }
        }
        public string FilePath => GH_Doc.FilePath;
        public GH_Document GH_Doc { get; set; }
        public System.TimeSpan DurationTime
        {
            get => durationTime;
            set => SetProperty(value, ref durationTime, nameof(DurationTime));
        }
        public bool IsRunning
        {
            get => isRunning;
            set => SetProperty(value, ref isRunning, nameof(IsRunning));
        }
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // The document changes first, so the viewport redraw that the PropertyChanged
                // triggers shows the new state.
                GH_Doc.Enabled = value;
                GH_Doc.ForcePreview(value);
                SetProperty(value, ref isEnabled, nameof(IsEnabled));
            }
        }

        public ObservableCollection<HDParamBase> InputParams { get; set; } = new ObservableCollection<HDParamBase>();
        public ObservableCollection<OutputParam> OutputParams { get; set; } = new ObservableCollection<OutputParam>();

        /// <summary>
        /// Static, so subscribers hear solve starts from every wrapper and must use the sender to
        /// tell them apart.
        /// </summary>
        public static event EventHandler<EventArgs> SolutionStartHander;
        public static event EventHandler<EventArgs> SolutionEndHander_Static;
        public event EventHandler<EventArgs> SolutionEndHander;

        /// <summary>
        /// The caller's collections are stored as given, not copied, so later changes on either
        /// side are seen by both.
        /// </summary>
        public HGH_Document(GH_Document doc, ObservableCollection<HDParamBase> inputParams, ObservableCollection<OutputParam> outputParams)
        {
            InputParams = inputParams;
            OutputParams = outputParams;
            GH_Doc = doc;

            GH_Doc.SolutionEnd += GHDoc_SolutionEnd;
            GH_Doc.SolutionStart += GHDoc_SolutionStart;
            GH_Doc.ForcePreview(true);
            // Matches the initial displayMode value of Shaded, so the property and the document
            // agree from the start.
            GH_Doc.PreviewMode = GH_PreviewMode.Shaded;

            // Removing before adding keeps this instance's handler from being attached twice to
            // the static event.
            Generic.NotifyBase.PropertyChanged_Static -= HDParamBase_PropertyChanged_Static;
            Generic.NotifyBase.PropertyChanged_Static += HDParamBase_PropertyChanged_Static;
            // Every property change on this wrapper, including IsRunning and DurationTime during a
            // solve, redraws the active Rhino document's views.
            this.PropertyChanged += HGH_Document_PropertyChanged;
        }


        private void HGH_Document_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// The event is static, so every wrapper receives every parameter change; a parameter
        /// belonging to another document is not found by FindObject here and is ignored.
        /// </summary>
        private void HDParamBase_PropertyChanged_Static(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is HDParamBase par))
                return;

            // Output parameters are written by UpdateGHPanel after a solve, so their changes must
            // not be pushed back into the document.
            if (par.ParamType == ParamType.Output)
                return;
            var componet = this.GH_Doc.FindObject(par.ComponentId, true);
            if (componet == null)
                return;
            // Dispatch is on the runtime type name of the canvas object, so a subclass with a
            // different name matches no case, is left untouched, but still triggers a solve below.
            switch (componet.GetType().Name)
            {
                case "GH_NumberSlider":
                    var slider = componet as GH_NumberSlider;
                    var numberSlider = sender as HDNumberSliderParam;
                    // With an expression, RawVal is treated as a tick count and scaled back, e.g.
                    // RawVal 25 with TickFrequency 10 gives 2.5; multiplying by 1.0 keeps the
                    // division floating point if RawVal is integral.
                    if (numberSlider.Expression == null)
                        slider.SetSliderValue(Convert.ToDecimal(numberSlider.RawVal));
                    else
                        slider.SetSliderValue(Convert.ToDecimal(numberSlider.RawVal * 1.0 / numberSlider.TickFrequency));
                    break;
                case "GH_ValueList":
                    var valueList = componet as GH_ValueList;
                    // Returning here also skips the solve at the end of this method.
                    if (valueList.ListMode == GH_ValueListMode.CheckList)
                        return;
                    var valueListParam = sender as HDValueListParam;
                    if (valueListParam != null)
                        valueList.SelectItem(valueList.ListItems.IndexOf(valueListParam.RawVal));
                    break;
                case "GH_GradientControl":
                    var gradientCompent = componet as GH_GradientControl;
                    HDGradientParam gradientParam = sender as HDGradientParam;
                    gradientCompent.Gradient = gradientParam.RawVal;
                    break;
                case "GH_BooleanToggle":
                    var boolComponent = componet as GH_BooleanToggle;
                    HDBoolParam boolParam = sender as HDBoolParam;
                    boolComponent.Value = boolParam.RawVal;
                    break;
                case "Param_Number":
                    HDNumberParam numberParam = sender as HDNumberParam;
                    // Plain parameters get a one-item list as their persistent data.
                    SetParamData(par.ComponentId, new List<object> { numberParam.Data });
                    break;
                case "Param_Integer":
                    HDIntParam intParam = sender as HDIntParam;
                    SetParamData(par.ComponentId, new List<object> { intParam.Data });
                    break;
                case "Param_Colour":
                    HDColorParam colorParam = sender as HDColorParam;
                    SetParamData(par.ComponentId, new List<object> { colorParam.RawVal.Color });
                    break;
                case "GH_ColourSwatch":
                    var colorSwatch = componet as GH_ColourSwatch;
                    HDColorParam colorSwatchParam = sender as HDColorParam;
                    colorSwatch.SwatchColour = colorSwatchParam.RawVal.Color;
                    // Swatch and panel changes do not expire themselves, so they are expired here
                    // without an immediate recompute; the solve below recomputes them.
                    colorSwatch.ExpireSolution(false);
                    break;
                case "Param_String":
                    HDStringParam strParam = sender as HDStringParam;
                    SetParamData(par.ComponentId, new List<object> { strParam.Data });
                    break;
                case "Param_Time":
                    HDTimeParam timeParam = sender as HDTimeParam;
                    SetParamData(par.ComponentId, new List<object> { timeParam.Data });
                    break;
                case "GH_Panel":
                    var panel = componet as GH_Panel;
                    HDPanelParam panelParam = sender as HDPanelParam;
                    panel.UserText = panelParam.RawVal;
                    panel.ExpireSolution(false);
                    break;
            }

            // The solve is started but not awaited, so this handler returns before the solve
            // finishes.
            if (GH_Doc.Enabled)
                RunSolution();
        }

        /// <summary>
        /// Setting IsRunning raises PropertyChanged, which also triggers a viewport redraw.
        /// </summary>
        private void GHDoc_SolutionStart(object sender, GH_SolutionEventArgs e)
        {
            IsRunning = true;
            SolutionStartHander?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// DurationTime and the panel text are updated before SolutionEndHander and
        /// SolutionEndHander_Static run, so their handlers read this solve's values.
        /// </summary>
        private void GHDoc_SolutionEnd(object sender, GH_SolutionEventArgs e)
        {
            IsRunning = false;
            DurationTime = e.Duration;
            UpdateGHPanel();
            SolutionEndHander?.Invoke(this, new EventArgs());
            SolutionEndHander_Static?.Invoke(this, new EventArgs());
        }

        public void SetParamData(Guid ParamId, List<object> data)
        {
            GH_Doc.SetParamData(ParamId, data);
        }

        public void ClearParamData(Guid ParamId)
        {
            GH_Doc.ClearData(ParamId);
        }

        /// <summary>
        /// The null-conditional call skips the redraw when Rhino has no active document.
        /// </summary>
        public void Preview(bool isOn)
        {
            GH_Doc.ForcePreview(isOn);
            RhinoDoc.ActiveDoc?.Views.Redraw();
        }

        /// <summary>
        /// Runs on a thread-pool thread, one solve of the document at a time. Exceptions are only
        /// written to the Rhino command line, so the returned task never faults.
        /// </summary>
        public Task RunSolution()
        {
            // The work is queued to the thread pool, so a caller may await the returned task to
            // know when this solve has finished.
            return Task.Run(() =>
            {
                // A second call waits here until the running solve is done instead of starting a
                // parallel one.
                lock (solutionLock)
                try
                {
                    GH_Doc.ForcePreview(true);
                    // The document is enabled on each run, even after Disable, without updating
                    // IsEnabled.
                    this.GH_Doc.Enabled = true;
                    // True expires every object, so the whole definition is recomputed rather than
                    // only the changed parts.
                    GH_Doc.NewSolution(true, GH_SolutionMode.CommandLine);
                }
                catch (Exception ex)
                {
                    RhinoApp.WriteLine(ex.Message);
                }
            });
        }

        /// <summary>
        /// Bakes the geometry of given IGH_BakeAwareObject
        /// </summary>
        /// <param name="ParamId"></param>
        /// <param name="list"></param>
        public void BakeGeometry(Guid ParamId, ref List<Guid> list)
        {
            // A missing object or one that cannot bake leaves the list unchanged; otherwise the
            // ids of the new Rhino objects are appended to it.
            if (GH_Doc.FindObject(ParamId, true) is IGH_BakeAwareObject bakeObj)
                bakeObj.BakeGeometry(RhinoDoc.ActiveDoc, list);
        }

        /// <summary>
        /// Returns an empty list when the id is not found or the object is not a plane parameter.
        /// </summary>
        public List<Plane> GetParamPlaneValue(Guid ComponentId)
        {
            List<Plane> planes = new List<Plane>();
            var component = GH_Doc.FindObject(ComponentId, true);
            if (component is IGH_Param param && param is GH_PersistentGeometryParam<GH_Plane> gH_Plane)
            {
                // AllData(true) flattens all branches of the data tree in order and skips null
                // items.
                var ghPlanes = gH_Plane.VolatileData.AllData(true).OfType<GH_Plane>().ToList();
                planes.AddRange(ghPlanes.Select(item => item.Value));
            }
            
            return planes;
        }
        /// <summary>
        /// Returns geometry for the given ComponentID
        /// </summary>
        /// <param name="ComponentId"></param>
        /// <returns></returns>
        public List<GeometryBase> GetParamGeometryValue(Guid ComponentId)
        {
            List<GeometryBase> geometryBases = new List<GeometryBase>();

            var component = GH_Doc.FindObject(ComponentId, true);
            // The type checks below are independent, but a parameter has one geometry type, so at
            // most one of them adds items.
            if (component is IGH_Param param)
            {
                if (param is GH_PersistentGeometryParam<GH_Curve> gH_Curve)
                {
                    var ghCurves = gH_Curve.VolatileData.AllData(true).OfType<GH_Curve>().ToList();
                    geometryBases.AddRange(ghCurves.Select(item => item.Value));
                }

                if (param is GH_PersistentGeometryParam<GH_Brep> gH_Brep)
                {
                    var ghbrep = gH_Brep.VolatileData.AllData(true).OfType<GH_Brep>().ToList();
                    geometryBases.AddRange(ghbrep.Select(item => item.Value));
                }
                
                if (param is GH_PersistentGeometryParam<GH_Box> gH_Box)
                {
                    var ghBoxes = gH_Box.VolatileData.AllData(true).OfType<GH_Box>().ToList();
                    // Boxes, circles, arcs and lines are not GeometryBase values, so they are
                    // converted to a Brep or a NURBS curve before they are added.
                    geometryBases.AddRange(ghBoxes.Select(item => item.Value.ToBrep()));
                }

                if (param is GH_PersistentGeometryParam<GH_Circle> gH_Circle)
                {
                    var ghCircles = gH_Circle.VolatileData.AllData(true).OfType<GH_Circle>().ToList();
                    geometryBases.AddRange(ghCircles.Select(item => item.Value.ToNurbsCurve()));
                }
                
                if (param is GH_PersistentGeometryParam<GH_Arc> gH_Arc)
                {
                    var ghArcs = gH_Arc.VolatileData.AllData(true).OfType<GH_Arc>().ToList();
                    geometryBases.AddRange(ghArcs.Select(item => item.Value.ToNurbsCurve()));
                }
                
                if (param is GH_PersistentGeometryParam<GH_Line> gH_Line)
                {
                    var ghLines = gH_Line.VolatileData.AllData(true).OfType<GH_Line>().ToList();
                    geometryBases.AddRange(ghLines.Select(item => item.Value.ToNurbsCurve()));
                }
                
                if (param is GH_PersistentGeometryParam<GH_Surface> gH_Surface)
                {
                    var ghSurfaces = gH_Surface.VolatileData.AllData(true).OfType<GH_Surface>().ToList();
                    geometryBases.AddRange(ghSurfaces.Select(item => item.Value));
                }

                if (param is GH_PersistentGeometryParam<GH_Mesh> gH_Mesh)
                {
                    var ghMeshes = gH_Mesh.VolatileData.AllData(true).OfType<GH_Mesh>().ToList();
                    geometryBases.AddRange(ghMeshes.Select(item => item.Value));
                }
                
                if (param is GH_PersistentGeometryParam<GH_Point> gH_Point)
                {
                    var ghPoints = gH_Point.VolatileData.AllData(true).OfType<GH_Point>().ToList();
                    // A Point3d is a struct, so each one is wrapped in a Point object to fit the
                    // GeometryBase list.
                    geometryBases.AddRange(ghPoints.Select(item => new Point(item.Value)));
                }
            }

            return geometryBases;
        }

        /// <summary>
        /// Returns double for the given ComponentId
        /// </summary>
        /// <param name="componentID"></param>
        /// <returns></returns>
        public List<double> GetParamNumberValue(Guid componentID)
        {
            // A missing id gives null here, and the type checks below then add nothing, so an
            // empty list is returned.
            var param = GH_Doc.FindObject(componentID, true) as IGH_Param;
            List<double> list = new List<double>();

            if (param is GH_PersistentParam<GH_Number> num)
            {
                var nums = num.VolatileData.AllData(true).OfType<GH_Number>().ToList();
                list.AddRange(nums.Select(item => item.Value));
            }

            // Integer parameters do not hold GH_Number values, so they are read separately and
            // widened, e.g. 3 becomes 3.0.
            if (param is Param_Integer integer)
            {
                var ints = integer.VolatileData.AllData(true).OfType<GH_Integer>().ToList();
                list.AddRange(ints.Select(item => (double)item.Value));
            }

            return list;
        }

        private void UpdateGHPanel()
        {
            // Panel and generic-object outputs are refreshed whenever either kind exists.
            if (OutputParams.Any(item => item.ComponentType == typeof(GH_Panel) || item.ComponentType == typeof(Param_GenericObject)))
            {
                var needUpdatePanel = new List<OutputParam>();

                // Only panel and generic-object outputs are refreshed; an output whose component
                // is not found keeps its previous Data.
                needUpdatePanel = OutputParams.Where(item => item.ComponentType == typeof(GH_Panel) || item.ComponentType == typeof(Param_GenericObject)).ToList();
                for (int i = 0; i < needUpdatePanel.Count; i++)
                {
                    var component = this.GH_Doc.FindObject(needUpdatePanel[i].ComponentId, true);
                    if (component is GH_Panel panel)
                    {
                        // AllData(false) keeps null items, and string.Join writes null as empty,
                        // so values 1, null and 3 give "1\n\n3", one line per item.
                        var texts = panel.VolatileData.AllData(false).ToList().Select(item => item?.ToString()).ToList();
                        needUpdatePanel[i].Data = string.Join("\n", texts);
                    }

                    if (component is Param_GenericObject genericObject)
                    {
                        var texts = genericObject.VolatileData.AllData(false).ToList().Select(item => item?.ToString()).ToList();
                        needUpdatePanel[i].Data = string.Join("\n", texts);
                    }
                }
            }
        }

        /// <summary>
        /// Goes through IsEnabled, so the document is disabled, its preview is turned off and the
        /// views are redrawn.
        /// </summary>
        public void Disable()
        {
            IsEnabled = false;
        }

        public void Enabled()
        {
            IsEnabled = true;
        }

        public override string ToString()
        {
            return GH_Doc.DisplayName;
        }

        /// <summary>
        /// Clearing the collections also empties the caller's collections, because the constructor
        /// keeps them by reference.
        /// </summary>
        public void Dispose()
        {
            InputParams.Clear();
            OutputParams.Clear();
            // Detaching the static handler stops later parameter changes from reaching a document
            // that is about to be disposed.
            Generic.NotifyBase.PropertyChanged_Static -= HDParamBase_PropertyChanged_Static;
            GH_Doc.Dispose();
        }
    }
}
