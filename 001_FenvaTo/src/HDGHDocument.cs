/*
 * Wraps a Grasshopper document so outside code can drive and read it. Values changed on the static
 * HDParamBase.DataChanged event are written into the matching canvas object, which is then expired
 * so it recomputes. The wrapped document's solution start and end events update IsRunning and
 * Duration and are raised again with this wrapper as the sender. Callers can also push data into
 * parameters, run a solution, bake geometry and read back plane, geometry or number data. Dispose
 * detaches the handlers that the constructor attached.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using FenvaTo.Core;
using FenvaTo.Core.Base;
using FenvaTo;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using FenvaTo.Generic;
using Rhino.Display;
using System.Drawing;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using FenvaTo.Extension;

namespace FenvaTo
{
    public class HDGHDocument : NotifyBase, IDisposable
    {
        /// <summary>
        /// Starts at Shaded, the same mode the constructor applies to the wrapped document.
        /// </summary>
        GH_PreviewMode displayMode = GH_PreviewMode.Shaded;
        /// <summary>
        /// Applies the mode to the Grasshopper document, forces preview on for every mode except
        /// Disabled, then redraws the active Rhino views so the change shows. With no document the
        /// setter returns first, so even the stored value stays unchanged.
        /// </summary>
        public GH_PreviewMode DisplayMode 
        {
            get => displayMode;
            set 
            {
                if (GHDoc is null) return;
                GHDoc.PreviewMode = value;
                GHDoc?.ForcePreview(value != GH_PreviewMode.Disabled);
                SetProperty(value, ref displayMode, nameof(DisplayMode));
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }
        protected XPanel.HDGHDocumentEventServer EvtServer { get; set; }
        public string FilePath => GHDoc?.FilePath ?? "";
        public List<HDParamBase> InputParams { get; set; } = new List<HDParamBase>();
        public List<OutputParam> OutputParams { get; set; } = new List<OutputParam>();
        TimeSpan duration = TimeSpan.Zero;
        /// <summary>
        /// Set from the wrapped document's solution-end arguments, so it holds the length of the
        /// most recent completed solution.
        /// </summary>
        public TimeSpan Duration { get => duration; set => SetProperty(value, ref duration, nameof(Duration)); }
        bool isRunning = false;
        public bool IsRunning { get => isRunning; set => SetProperty(value, ref isRunning, nameof(IsRunning)); }
        bool isEnabled = true;
        /// <summary>
        /// The value is stored before the null check, so it updates even without a document. With a
        /// document, it is also pushed to the document's Enabled flag, its forced preview and the
        /// event server.
        /// </summary>
        public bool IsEnabled { get => isEnabled; set 
            {
                SetProperty(value, ref isEnabled, nameof(IsEnabled));
                if (GHDoc is null) return;
                GHDoc.Enabled = value;
                GHDoc?.ForcePreview(value);
                EvtServer.Enabled = value;
            } }
        public void Disable() => IsEnabled = false;
        public void Enabled() => IsEnabled = true;

        /// <summary>
        /// Falls back to an empty string when there is no document, so lists that show this object
        /// never get null.
        /// </summary>
        public override string ToString()
        {
            return GHDoc?.DisplayName ?? "";
        }
        public GH_Document GHDoc { get; set; }

        /// <summary>
        /// Raised with this wrapper as the sender, not the GH_Document.
        /// </summary>
        public event EventHandler<EventArgs> SolutionEnd = null;
        public event EventHandler<EventArgs> SolutionStart = null;
        /// <summary>
        /// Forces shaded preview on the wrapped document and subscribes to its solution events and
        /// to the static HDParamBase.DataChanged event. The event server is created last, after the
        /// subscriptions, and is handed this instance.
        /// </summary>
        internal HDGHDocument(GH_Document doc)
        {
            GHDoc = doc;
            GHDoc.PreviewMode = GH_PreviewMode.Shaded;
            GHDoc.ForcePreview(true);
            GHDoc.SolutionEnd += GHDoc_SolutionEnd;
            GHDoc.SolutionStart += GHDoc_SolutionStart;
            HDParamBase.DataChanged += HDParamBase_DataChanged;
            EvtServer = new XPanel.HDGHDocumentEventServer(this);
        }
        /// <summary>
        /// Chains to the internal constructor for the wiring, then replaces the default empty lists
        /// with the given ones.
        /// </summary>
        public HDGHDocument(GH_Document doc, List<HDParamBase> inputParams, List<OutputParam> outputParams) : this(doc) 
        {
            InputParams = inputParams;
            OutputParams = outputParams;
        }
        /// <summary>
        /// Also called by the list overload of SetParamData after each data push.
        /// </summary>
        public void EnsureGuidTable()
        {
            EvtServer.EnsureTable();
        }
        /// <summary>
        /// HDParamBase.DataChanged is static, so every wrapper receives changes from every
        /// parameter. Output params are ignored, and FindObject on this document drops any
        /// parameter whose ComponentId belongs to another document. The switch compares the exact
        /// runtime type name, so an object whose type name is not listed only gets the final
        /// ExpireSolution.
        /// </summary>
        private void HDParamBase_DataChanged(object sender, EventArgs e)
        {
            if(sender == null)
                return;
            if (!(sender is HDParamBase p))
                return;
            if (p.ParamType == ParamType.Output) return;
            var comp = GHDoc?.FindObject(p.ComponentId, true);
            if (comp is null) return;


            switch (comp.GetType().Name)
            {
                case "GH_NumberSlider":
                    var slider = comp as GH_NumberSlider;
                    if (slider is null) return;
                    // The slider case returns directly, so the ExpireSolution call at the end of
                    // the method is skipped for sliders.
                    if (!(sender is HDNumberSliderParam value)) return;
                    slider.TrySetSliderValue(Convert.ToDecimal(value.RawVal));
                    return;
                case "GH_ValueList":
                    var list = comp as GH_ValueList;
                    if (list is null) break;
                    // Check lists allow several selected items, which a single SelectItem call
                    // cannot express: their ticks are already on the items, so they only expire.
                    if (list.ListMode == GH_ValueListMode.CheckList) break;
                    var val = sender as HDValueListParam;
                    if (val is not null)
                        list.SelectItem(list.ListItems.IndexOf(val.RawVal));
                    break;
                case "GH_GradientControl":
                    var gradient = comp as GH_GradientControl;
                    if (gradient is null) break;
                    var grad = sender as HDGradientParam;
                    if (grad is null) break;
                    gradient.Gradient = grad.RawVal;
                    break;
                case "GH_BooleanToggle":
                    var boll = comp as GH_BooleanToggle;
                    if (boll is null) break;
                    var toggle = sender as HDBoolParam;
                    if (toggle is null) break;
                    boll.Value = toggle.RawVal;
                    break;
                case "Param_Boolean":
                    if (!(comp is Param_Boolean boolp)) break;
                    if (!(sender is HDBoolParam hdbool)) break;
                    // Passing a List<object> picks the list overload of SetParamData, which also
                    // calls EnsureGuidTable.
                    SetParamData(p.ComponentId, new List<object> { hdbool.Data });
                    break;
                case "Param_Number":
                    if (!(sender is HDNumberParam hdnumber)) break;
                    SetParamData(p.ComponentId, new List<object> { hdnumber.Data });
                    break;
                case "Param_Integer":
                    if (!(sender is HDIntParam hdInt)) break;
                    SetParamData(p.ComponentId, new List<object> { hdInt.Data });
                    break;
                case "Param_Colour":
                    if (!(sender is HDColorParam hdColor)) break;
                    // Colour parameters get RawVal where the other parameter cases use Data.
                    SetParamData(p.ComponentId, new List<object> { hdColor.RawVal });
                    break;
                case "GH_ColourSwatch":
                    if (comp is not GH_ColourSwatch rvComp) break;
                    if (sender is not HDColorParam rvColor) break;
                    // Swatches and the cases below write straight to the object's own property
                    // instead of going through SetParamData.
                    rvComp.SwatchColour = rvColor.RawVal;
                    break;
                case "Param_String":
                    if (!(sender is HDStringParam hdString)) break;
                    SetParamData(p.ComponentId, new List<object> { hdString.Data });
                    break;
                case "Param_Time":
                    if (!(sender is HDTimeParam hdTime)) break;
                    SetParamData(p.ComponentId, new List<object> { hdTime.Data });
                    break;
                case "GH_Panel":
                    if(comp is not GH_Panel rvPanel) break;
                    if(sender is not HDPanelParam rvPanelData) break;
                    rvPanel.UserText = rvPanelData.RawVal;
                    break;
                case "GH_ButtonObject":
                    if (comp is not GH_ButtonObject rvButtonObject) break;
                    if (sender is not HDButtonObjectParam rvButtonObjectData) break;
                    rvButtonObject.ButtonDown = rvButtonObjectData.RawVal;
                    break;
            }
            // Expires the changed object and asks for a recompute, so downstream results update
            // after the assignment above.
            comp?.ExpireSolution(true) ;
        }

        /// <summary>
        /// Marks the document busy before relaying the start to subscribers of this wrapper.
        /// </summary>
        private void GHDoc_SolutionStart(object sender, GH_SolutionEventArgs e)
        {
            IsRunning = true;
            SolutionStart?.Invoke(this, new EventArgs());
        }

        private void GHDoc_SolutionEnd(object sender, GH_SolutionEventArgs e)
        {
            IsRunning = false;
            // Duration is set before SolutionEnd fires, so handlers of that event see this run's
            // duration.
            Duration = e.Duration;
            SolutionEnd?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Wraps a single value in a one-item list. Unlike the list overload it does not call
        /// EnsureGuidTable, and nothing happens if the id is not found or is not a parameter.
        /// </summary>
        public void SetParamData(Guid ParamId, object data)
        {
            var comp = GHDoc?.FindObject(ParamId, true);
            if(comp is IGH_Param p)
            {
                p.SetParamData(new List<object> { data });
            }
        }
        /// <summary>
        /// Hands the list as is to SetParamData on the parameter found by id, then refreshes the
        /// event server's table. Ids that are missing or not parameters are ignored.
        /// </summary>
        public void SetParamData(Guid ParamId, List<object> data)
        {
            var comp = GHDoc?.FindObject(ParamId, true);
            if (comp is IGH_Param p)
            {
                p.SetParamData(data);
                EnsureGuidTable();
            }
        }

        /// <summary>
        /// Redraw is needed because forcing preview alone does not refresh the Rhino viewports.
        /// </summary>
        public void Preview(bool isOn)
        {
            GHDoc?.ForcePreview(isOn);
            RhinoDoc.ActiveDoc?.Views.Redraw();
        }
        /// <summary>
        /// A disabled document is first re-enabled through the IsEnabled property, which also
        /// updates preview and the event server. The whole solution is expired before NewSolution
        /// is called. Any exception is written to the Rhino command line and not rethrown.
        /// </summary>
        public void RunSolution()
        {
            try
            {
                if (GHDoc is null) return;
                if(!GHDoc.Enabled) Enabled();
                GHDoc.ForcePreview(true);
                
                GHDoc.ExpireSolution();
                GHDoc.NewSolution(false, GH_SolutionMode.CommandLine);
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Bakes only objects that can bake and also preview, and skips hidden ones. The ids of the
        /// new Rhino objects are added to the given list, not to a new one.
        /// </summary>
        public void BakeGeometry(Guid ParamId, ref List<Guid> list)
        {
            var comp = GHDoc?.FindObject(ParamId, true);
            if (comp is IGH_BakeAwareObject bakeAware)
            {
                if(comp is IGH_PreviewObject preview)
                {
                    if (preview.Hidden)
                        return;
                    bakeAware.BakeGeometry(RhinoDoc.ActiveDoc, list);
                }
            }
        }



        /// <summary>
        /// AllData(true) flattens every branch and skips null items. An empty list comes back when
        /// there is no document, the id is not a parameter, or the parameter does not hold planes.
        /// </summary>
        public List<Plane> GetParamPlaneValue(Guid ComponentId)
        {
            if(GHDoc is null)
                return new List<Plane>();

            List<Plane> planes = new List<Plane>();
            var comp = GHDoc.FindObject(ComponentId, true);
            if (!(comp is IGH_Param param)) return new List<Plane>();
            if (param is GH_Param<GH_Plane> val)
            {
                List<GH_Plane> ls = val.VolatileData.AllData(true).OfType<GH_Plane>().ToList();
                planes.AddRange(ls.Select(item => item.Value));
            }
            return planes;
        }

        /// <summary>
        /// The checks run in order and the first matching parameter type returns. Boxes become
        /// Breps, circles, arcs and lines become NURBS curves, and points are wrapped as Point
        /// objects so every result is a GeometryBase. Other parameter types give an empty list.
        /// </summary>
        public List<GeometryBase> GetParamGeometryValue(Guid ComponentId)
        {
            List<GeometryBase> geos = new List<GeometryBase>();
            var comp = GHDoc.FindObject(ComponentId, true);
            if (!(comp is IGH_Param param)) return new List<GeometryBase>();
            if (param is GH_PersistentGeometryParam<GH_Curve> param1)
            {
                List<GH_Curve> ls = param1.VolatileData.AllData(true).OfType<GH_Curve>().ToList();
                geos.AddRange(ls.Select(item => item.Value));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Brep> param2)
            {
                List<GH_Brep> ls = param2.VolatileData.AllData(true).OfType<GH_Brep>().ToList();
                geos.AddRange(ls.Select(item => item.Value));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Box> param3)
            {
                List<GH_Box> ls = param3.VolatileData.AllData(true).OfType<GH_Box>().ToList();
                geos.AddRange(ls.Select(item => item.Value.ToBrep()));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Circle> param4)
            {
                List<GH_Circle> ls = param4.VolatileData.AllData(true).OfType<GH_Circle>().ToList();
                geos.AddRange(ls.Select(item => item.Value.ToNurbsCurve()));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Arc> param5)
            {
                List<GH_Arc> ls = param5.VolatileData.AllData(true).OfType<GH_Arc>().ToList();
                geos.AddRange(ls.Select(item => item.Value.ToNurbsCurve()));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Line> param6)
            {
                List<GH_Line> ls = param6.VolatileData.AllData(true).OfType<GH_Line>().ToList();
                geos.AddRange(ls.Select(item => item.Value.ToNurbsCurve()));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Surface> param7)
            {
                List<GH_Surface> ls = param7.VolatileData.AllData(true).OfType<GH_Surface>().ToList();
                geos.AddRange(ls.Select(item => item.Value));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Mesh> param8)
            {
                List<GH_Mesh> ls = param8.VolatileData.AllData(true).OfType<GH_Mesh>().ToList();
                geos.AddRange(ls.Select(item => item.Value));
                return geos;
            }
            if (param is GH_PersistentGeometryParam<GH_Point> param9)
            {
                List<GH_Point> ls = param9.VolatileData.AllData(true).OfType<GH_Point>().ToList();
                geos.AddRange(ls.Select(item => new Rhino.Geometry.Point(item.Value)));
                return geos;
            }
            if (param is Param_Geometry geometry)
            {
                // A generic geometry parameter can hold mixed types. Items that fail CastTo become
                // null and are filtered out on the next line.
                var ls = geometry.VolatileData.AllData(true).Select(item => { return item.CastTo<GeometryBase>(out var rs) ? rs : null ; }).ToList();
                geos.AddRange(ls.Where(item => item is not null));
                return geos;
            }
            return geos;
        }

        /// <summary>
        /// Number parameters are read as they are. Integer parameters are widened to double, so 3
        /// comes back as 3.0. Any other parameter type gives an empty list.
        /// </summary>
        public List<double> GetParamNumberValue(Guid componentID)
        {
            var comp = GHDoc.FindObject(componentID, true);
            if (!(comp is IGH_Param param)) return new List<double>();
            List<double> values= new List<double>();
            if (param is GH_PersistentParam<GH_Number> param1)
            {
                List<GH_Number> ls = param1.VolatileData.AllData(true).OfType<GH_Number>().ToList();
                values.AddRange(ls.Select(item => item.Value));
                return values;
            }
            if (param is Param_Integer param2)
            {
                List<GH_Integer> ls = param2.VolatileData.AllData(true).OfType<GH_Integer>().ToList();
                values.AddRange(ls.Select(item => (double)item.Value));
                return values;
            }
            return values;
        }

        /// <summary>
        /// The event handlers are detached before the document is disposed. Removing the static
        /// DataChanged handler stops that event from keeping this wrapper alive and from still
        /// routing changes into a disposed document.
        /// </summary>
        public void Dispose()
        {
            OutputParams.Clear();
            OutputParams.Clear();
            GHDoc.SolutionEnd -= GHDoc_SolutionEnd;
            GHDoc.SolutionStart -= GHDoc_SolutionStart;
            HDParamBase.DataChanged -= HDParamBase_DataChanged;
            GHDoc.Dispose();
            EvtServer.Dispose();
        }
    }
}
