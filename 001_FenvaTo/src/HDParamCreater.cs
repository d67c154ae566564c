/*
 * Converts Grasshopper canvas objects (typed parameters, toggles, colour swatches, gradient
 * controls, sliders, panels, value lists and components) into HD wrapper objects bound to a
 * GH_Document. Each static factory copies the object's display name, instance id and runtime type
 * into a new wrapper, and some also seed a current value or a list of choices. The gradient and
 * value-list factories return null when there is nothing to choose from, so callers must handle
 * null. The slider factory runs the slider's expression over its raw values, so the wrapper holds
 * displayed values rather than raw ones.
 */
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using FenvaTo.Component;
using FenvaTo.DataSource;
using FenvaTo.Generic;
using FenvaTo.Type;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace FenvaTo
{
    public class HDParamCreater
    {
        /// <summary>
        /// Carries only the identity fields: name, InstanceGuid and runtime type. No Data is set,
        /// so the arc value stays at the wrapper's default.
        /// </summary>
        public static HDArcParam CreateArcParam(Param_Arc param , Grasshopper.Kernel.GH_Document doc)
        {
           // A NickName of "  " trims to empty, so the wrapper is named after the runtime type,
           // here "Param_Arc". A non-blank NickName is kept untrimmed, so " Arc " stays " Arc ".
           // Every factory below names its wrapper the same way.
           return  new HDArcParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Data copies the toggle's Value at creation time, so the wrapper starts in the toggle's
        /// current state. Later changes to the toggle are not reflected.
        /// </summary>
        public static HDBoolParam CreateBoolParam(GH_BooleanToggle param, Grasshopper.Kernel.GH_Document doc)
        {
           return new HDBoolParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = param.Value
            };
        }

        /// <summary>
        /// Like the arc factory, only identity fields are filled, and no box value is read from the
        /// parameter.
        /// </summary>
        public static HDBoxParam CreateBoxParam(Param_Box param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDBoxParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; the parameter's Brep data is not copied.
        /// </summary>
        public static HDBrepParam CreateBrepParam(Param_Brep param, Grasshopper.Kernel.GH_Document doc) 
        {
            return new HDBrepParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            }; 
        }

        /// <summary>
        /// Only identity fields; the circle data is left at the wrapper's default.
        /// </summary>
        public static HDCircleParam CreateCircleParam(Param_Circle param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDCircleParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }
        /// <summary>
        /// Data always starts as black, whatever the parameter holds. Colors is a new list filled
        /// from ColorValueDataSource.DataSource, so adding or removing entries on one wrapper's
        /// list does not change the shared source or another wrapper's list.
        /// </summary>
        public static HDColorParam CreateColorParam(Param_Colour param , Grasshopper.Kernel.GH_Document doc)
        {
            return new HDColorParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = new ColorValue(System.Drawing.Color.Black,"Black"),
                Colors = new List<ColorValue>(ColorValueDataSource.DataSource)
            };
        }

        /// <summary>
        /// Same defaults as the Param_Colour overload. The swatch's own colour is not read, so Data
        /// is black even when the swatch shows another colour.
        /// </summary>
        public static HDColorParam CreateColorParam(GH_ColourSwatch swatch, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDColorParam(doc)
            {
                Name = swatch.NickName.Trim() == "" ? swatch.GetType().Name : swatch.NickName,
                ComponentId = swatch.InstanceGuid,
                ComponentType = swatch.GetType(),
                Data = new ColorValue(System.Drawing.Color.Black, "Black"),
                Colors = new List<ColorValue>(ColorValueDataSource.DataSource)
            };
        }

        /// <summary>
        /// Only identity fields; no curve data is copied.
        /// </summary>
        public static HDCurveParam CreateCurveParam(Param_Curve param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDCurveParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }
        /// <summary>
        /// Only identity fields; no path is read from the parameter.
        /// </summary>
        public static HDFilePathParam CreateFilePathParam(Param_FilePath param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDFilePathParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }
        /// <summary>
        /// Only identity fields; no time value is read.
        /// </summary>
        public static HDTimeParam CreateTimeParam(Param_Time param, Grasshopper.Kernel.GH_Document doc) {
            return new HDTimeParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; works for the generic geometry parameter.
        /// </summary>
        public static HDGeometryParam CreateGeometryParam(Param_Geometry param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDGeometryParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Returns null when Grasshopper has no gradient presets. Otherwise it offers the distinct
        /// presets and preselects the one equal to the control's current gradient.
        /// </summary>
        public static HDGradientParam CreateGradientParam(GH_GradientControl param,Grasshopper.Kernel.GH_Document doc) {

            // With no presets, gradients would be empty and gradients[defaultSelected] would have
            // no element to read, so no wrapper is built.
            if (GH_GradientControl.GradientPresets.Count == 0) {

                return null;
            }
           
            List<GH_Gradient> gradients = new List<GH_Gradient>();
            // Distinct with GH_GradientComparer keeps the first of each group of presets that the
            // comparer treats as equal. The order of the remaining presets follows
            // GradientPresets.
            gradients = GH_GradientControl.GradientPresets.Distinct(new GH_GradientComparer()).ToList();
            // Matching uses the same comparer type as the de-duplication, so "equal" means the
            // same thing in both steps.
            IEqualityComparer<GH_Gradient> comparer = new GH_GradientComparer();

            // Falls back to index 0 when nothing matches. For example, with distinct presets [A,
            // B, C] and the control showing B, the index is 1. A custom gradient that equals none
            // of them gives 0, so Data becomes A, not the control's own gradient.
            int defaultSelected = 0;
            for (int i = 0; i < gradients.Count; i++)
            {
                if (comparer.Equals(gradients[i], param.Gradient))
                {
                    defaultSelected = i;
                    break;
                }
            }

            // Data is taken from the Gradients list itself, so the selected value is always one of
            // the offered items.
            return new HDGradientParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                Data = gradients[defaultSelected],
                ComponentType = param.GetType(),
                Gradients = gradients
            };
        }

        /// <summary>
        /// Only identity fields; no Guid data is read.
        /// </summary>
        public static HDGuidParam CreateGuidParam(Param_Guid param, Grasshopper.Kernel.GH_Document doc) {

            return new HDGuidParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; no integer value is read.
        /// </summary>
        public static HDIntParam CreateIntParam(Param_Integer param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDIntParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; no line data is read.
        /// </summary>
        public static HDLineParam CreateLineParam(Param_Line param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDLineParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; no mesh data is read.
        /// </summary>
        public static HDMeshParam CreateMeshParam(Param_Mesh param, Grasshopper.Kernel.GH_Document doc) {

            return new HDMeshParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields. Plain number parameters get no range or value, unlike the slider
        /// factory below.
        /// </summary>
        public static HDNumberParam CreateNumberParam(Param_Number param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDNumberParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Fills the value, range and tick spacing. When the slider has an expression, these values
        /// are shown as the expression renders them.
        /// </summary>
        public static HDNumberSliderParam CreateNumberSliderParam(GH_NumberSlider param, Grasshopper.Kernel.GH_Document doc)
        {
            // With an expression, each of the four values is computed by replacing x in the
            // expression with a variable that holds the matching raw value. All four are then
            // evaluated by one parser.
            if(param.Expression != null)
            {
                double n = Convert.ToDouble(param.Slider.Minimum);
                double m = Convert.ToDouble(param.Slider.Maximum);
                GH_ExpressionParser parser = (GH_ExpressionParser)new GH_ExpressionParser();
                string Expression = param.Expression;
                // The variables n, m, t and d hold the raw minimum, the raw maximum, the constant
                // 1 and the raw current value. They are all registered before any Evaluate call,
                // because each rewritten expression refers to one of them.
                parser.AddVariable("n", n);
                parser.AddVariable("m", m);
                // t is fixed at 1, so TickFrequency is the expression applied to 1 rather than to
                // any slider step. For example, "x*2" with minimum 0, maximum 10 and value 3 gives
                // Min 0, Max 20, Tick 2 and Data 6.
                parser.AddVariable("t", 1);
                parser.AddVariable("d", Convert.ToDouble(param.Slider.Value));
                // Only an "x" standing alone is rewritten; one inside a longer name, such as a
                // function name, is kept.
                Regex regex = new Regex("(?<![A-Za-z_])x(?![A-Za-z0-9_])");
                // A digit before x does not block a match, so "2x" becomes "2n". A digit after x
                // does block it, so "x2" is left unchanged and is evaluated as written.
                string Min = regex.Replace(Expression, "n"); ;
                string Max = regex.Replace(Expression, "m"); ;
                string Tick = regex.Replace(Expression, "t"); ;
                string Data = regex.Replace(Expression, "d"); ;

                // Each Evaluate result is read through _Double, so every field receives a double.
                return new HDNumberSliderParam(doc)
                {
                    Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                    ComponentId = param.InstanceGuid,
                    Data = parser.Evaluate(Data)._Double,
                    MinNumber = parser.Evaluate(Min)._Double,
                    MaxNumber = parser.Evaluate(Max)._Double,
                    TickFrequency = parser.Evaluate(Tick)._Double,
                    ComponentType = param.GetType(),
                };
            }
            else { 

            // Without an expression, the raw slider values are used directly. TickFrequency comes
            // from Slider.Epsilon here, while the expression path uses 1 passed through the
            // expression.
            return new HDNumberSliderParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                Data = Convert.ToDouble(param.CurrentValue),
                MinNumber = Convert.ToDouble(param.Slider.Minimum),
                MaxNumber = Convert.ToDouble(param.Slider.Maximum),
                TickFrequency = Convert.ToDouble(param.Slider.Epsilon),
                ComponentType = param.GetType(),
            };
            }
        }
        /// <summary>
        /// Data is the panel's UserText, the text typed into the panel, taken once at creation.
        /// </summary>
        public static HDPanelParam CreatePanelParam(GH_Panel param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDPanelParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = param.UserText
            };
        }

        /// <summary>
        /// Only identity fields; no point data is read.
        /// </summary>
        public static HDPointParam CreatePointParam(Param_Point param, Grasshopper.Kernel.GH_Document doc) {

            return new HDPointParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; no rectangle data is read.
        /// </summary>
        public static HDRectangleParam CreateRectangleParam(Param_Rectangle param, Grasshopper.Kernel.GH_Document doc)
        {
            return new HDRectangleParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields. String parameters get no Data, unlike panels, which copy their
        /// UserText.
        /// </summary>
        public static HDStringParam CreateStringParam(Param_String param, Grasshopper.Kernel.GH_Document doc) {
            return new HDStringParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; no surface data is read.
        /// </summary>
        public static HDSurfaceParam CreateSurfaceParam(Param_Surface param, Grasshopper.Kernel.GH_Document doc) {

            return new HDSurfaceParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Only identity fields; no vector data is read.
        /// </summary>
        public static HDVectorParam CreateVectorParam(Param_Vector param, Grasshopper.Kernel.GH_Document doc)
        {

            return new HDVectorParam(doc)
            {
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Returns null for an empty value list. Otherwise the wrapper gets the items and, as Data,
        /// the first selected item.
        /// </summary>
        public static HDValueListParam CreateValueListParam(GH_ValueList param, Grasshopper.Kernel.GH_Document doc)
        {

            if (param.ListItems.Count == 0)
            {
                return null;
            }
                // ListSource is assigned param.ListItems as it is, whereas CreateCheckListParam
                // builds a new ObservableCollection from the same items.
                return new HDValueListParam(doc)
                {
                    Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                    ComponentId = param.InstanceGuid,
                    ListSource = param.ListItems,
                    Data = param.SelectedItems[0],
                    ComponentType = param.GetType()
                };
           
        }

        /// <summary>
        /// Takes a GH_ValueList like CreateValueListParam. It wraps the items in a new
        /// ObservableCollection so that changes to the collection raise change notifications. No
        /// Data is set, so no selection is carried over.
        /// </summary>
        public static HDCheckListParam CreateCheckListParam(GH_ValueList param, Grasshopper.Kernel.GH_Document doc)
        {

            if (param.ListItems.Count == 0)
            {
                return null;
            }
                return new HDCheckListParam(doc)
                {
                    Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                    ComponentId = param.InstanceGuid,
                    ListSource = new ObservableCollection<GH_ValueListItem>(param.ListItems),
                    ComponentType = param.GetType()
                };
          
        }

        /// <summary>
        /// The overload for a single parameter sets Index to 1000. The GH_Component overload below
        /// leaves Index at the wrapper's default.
        /// </summary>
        public static OutputParam CreateOutputParam(Grasshopper.Kernel.IGH_Param param, Grasshopper.Kernel.GH_Document doc) {

            return new OutputParam(doc)
            {
                ComponentType = param.GetType(),
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
                Index = 1000
            };
        }

        /// <summary>
        /// Picked over the IGH_Param overload when the argument's static type is GH_Component. The
        /// name, id and type then describe the whole component rather than one of its parameters.
        /// </summary>
        public static OutputParam CreateOutputParam(Grasshopper.Kernel.GH_Component param, Grasshopper.Kernel.GH_Document doc)
        {

            return new OutputParam(doc)
            {
                ComponentType = param.GetType(),
                Name = param.NickName.Trim() == "" ? param.GetType().Name : param.NickName,
                ComponentId = param.InstanceGuid,
            };
        }
    }
}
