/*
 * Turns Grasshopper parameters and special canvas objects into HD parameter models bound to an
 * HDGHDocument. Every factory first runs the object's nickname through ParseParamName to get a
 * display name and a sort order. It then copies the instance GUID and runtime type, and for some
 * kinds reads a current value. That value comes from persistent data, the toggle state, panel
 * text, a slider range passed through its expression, a gradient matched against the presets, or
 * value list items. CreateGradientParam also replaces the static HDGradientParam.Gradients list
 * shared by every gradient parameter.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using FenvaTo.Core;
using FenvaTo.DataSource;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Rhino.Geometry;
using System.Drawing;
using Grasshopper.GUI.Gradient;

namespace FenvaTo.Generic
{
    /// <summary>
    /// Holds static factory methods only, each taking the source object and the owning document and
    /// returning a new model.
    /// </summary>
    internal class HDParamCreater
    {
        private static readonly Regex _nameOrderRegex =
            new Regex(@"^(.*?)-(\d+)$", RegexOptions.Compiled);

        /// <summary>
        /// Nicknames of the form "order&amp;name" give both parts, so "3&amp;Width" yields name
        /// "Width" and order 3. A plain "Width" yields order 0, and a blank nickname falls back to
        /// the type name, such as "Param_Number".
        /// </summary>
        static void ParseParamName(string nickName, string typeName, out string name, out int order)
        {
            name = "";
            order = 0;
            if (string.IsNullOrWhiteSpace(nickName))
            {
                name = typeName;
                return;
            }

            // With more than one '&', only the second piece becomes the name, so "1&A&B" gives
            // name "A".
            string[] spilter = nickName.Trim().Split('&');
            if (spilter.Length >= 2)
            {
                name = spilter[1].Trim();
                // A non-numeric prefix such as "x&Width" fails TryParse, which leaves order at 0
                // while the name is still taken.
                int.TryParse(spilter[0].Trim(), out order);
            }
            else
            {
                name = nickName.Trim();
            }
        }


        /// <summary>
        /// Geometry-style factories such as this one carry only name, order, GUID and type; no
        /// geometry value is read from the parameter.
        /// </summary>
        public static HDArcParam CreateArcParam(Param_Arc param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDArcParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// A toggle's current Value is copied directly as the boolean data.
        /// </summary>
        public static HDBoolParam CreateBoolParam(GH_BooleanToggle param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDBoolParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = param.Value
            };
        }

        public static HDBoolParam CreateBoolParam(Param_Boolean param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // Only the first item of the flattened persistent data is cast; with no persistent
            // data the value stays false.
            bool value = false;
            if (param.PersistentDataCount > 0)
                param.PersistentData.AllData(true).First().CastTo<bool>(out value);
            return new HDBoolParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = value
            };
        }

        public static HDBoxParam CreateBoxParam(Param_Box param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDBoxParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDBrepParam CreateBrepParam(Param_Brep param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDBrepParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDCircleParam CreateCircleParam(Param_Circle param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDCircleParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDColorParam CreateColorParam(Param_Colour param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDColorParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = Color.Red,
                Colors = new List<Color>(ColorValueDataSource.DataSource)
            };
        }

        /// <summary>
        /// A colour swatch is mapped the same way as a colour parameter, with the same red default
        /// and the same copied palette.
        /// </summary>
        public static HDColorParam CreateColorParam(GH_ColourSwatch swatch, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(swatch.NickName, swatch.GetType().Name, out name, out order);
            return new HDColorParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = swatch.InstanceGuid,
                ComponentType = swatch.GetType(),
                Data = Color.Red,
                Colors = new List<Color>(ColorValueDataSource.DataSource)
            };
        }

        public static HDCurveParam CreateCurveParam(Param_Curve param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDCurveParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDFilePathParam CreateFilePathParam(Param_FilePath param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDFilePathParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDGroupParam CreateGroupParam(GH_Group param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // The group's ObjectIDs go to the constructor so the model knows which canvas objects
            // the group contains.
            return new HDGroupParam(param.ObjectIDs, hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDTimeParam CreateTimeParam(Param_Time param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDTimeParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDGeometryParam CreateGeometryParam(Param_Geometry param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDGeometryParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        /// <summary>
        /// The model's Data is one entry of the de-duplicated preset list, not the control's own
        /// gradient object.
        /// </summary>
        public static HDGradientParam CreateGradientParam(GH_GradientControl param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // With no presets, a bare model is returned without name, order, GUID or type.
            if (GH_GradientControl.GradientPresets.Count == 0) return new HDGradientParam(hd_doc);
            List<GH_Gradient> results = new List<GH_Gradient>();
            // Distinct uses GH_GradientComparer, so presets with identical grips collapse to the
            // first occurrence. For example, presets [A, B, A', C] with A' equal to A become [A,
            // B, C].
            results = GH_GradientControl.GradientPresets.Distinct(new GH_GradientComparer()).ToList(); ;
            IEqualityComparer<GH_Gradient> comparer = new GH_GradientComparer();
            int index = 0;
            // This finds the first preset equal to the control's gradient; in the example above, a
            // gradient equal to C gives index 2. When nothing matches, index stays 0 and the first
            // preset is used.
            for (int i = 0; i < results.Count; i++)
            {
                if (comparer.Equals(results[i], param.Gradient))
                {
                    index = i;
                    break;
                }
            }
            // This static list is overwritten on every call, so all gradient models share the
            // presets from the latest call.
            HDGradientParam.Gradients = results;
            return new HDGradientParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                Data = results[index],
                ComponentType = param.GetType(),
            };
        }

        public static HDGuidParam CreateGuidParam(Param_Guid param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDGuidParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDButtonObjectParam CreateButtonObjectParam(GH_ButtonObject param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDButtonObjectParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        /// <summary>
        /// As with the other persistent-data factories, the first stored item is cast to int and
        /// the value defaults to 0 when nothing is stored.
        /// </summary>
        public static HDIntParam CreateIntParam(Param_Integer param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            int value = 0;
            if (param.PersistentDataCount > 0)
                param.PersistentData.AllData(true).First().CastTo<int>(out value);
            return new HDIntParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = value
            };

        }

        public static HDLineParam CreateLineParam(Param_Line param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDLineParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDMeshParam CreateMeshParam(Param_Mesh param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDMeshParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        /// <summary>
        /// The first stored item is cast to double, with 0 as the default when the parameter has no
        /// persistent data.
        /// </summary>
        public static HDNumberParam CreateNumberParam(Param_Number param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            double value = 0.00;
            if (param.PersistentDataCount > 0)
                param.PersistentData.AllData(true).First().CastTo<double>(out value);
            return new HDNumberParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = value
            };
        }

        /// <summary>
        /// The slider's minimum, maximum and current value are all reported after applying the
        /// slider's expression, while Expression keeps the raw text, which may be null.
        /// </summary>
        public static HDNumberSliderParam CreateNumberSliderParam(GH_NumberSlider param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // The slider's range and value are converted to double before being bound as parser
            // variables.
            double minNumber = System.Convert.ToDouble(param.Slider.Minimum);
            double maxNumber = System.Convert.ToDouble(param.Slider.Maximum);
            GH_ExpressionParser parser = new GH_ExpressionParser();
            // A missing expression becomes "x", which the rewrite below turns into a plain
            // variable, so the raw minimum, maximum and value pass through unchanged.
            string expression = param.Expression == null ? "x" : param.Expression;
            parser.AddVariable("n", minNumber);
            parser.AddVariable("m", maxNumber);
            parser.AddVariable("t", 1);
            parser.AddVariable("d", System.Convert.ToDouble(param.Slider.Value));
            // The lookbehind in the pattern below skips a letter preceded by an underscore, so
            // "_h" in an expression is left intact and evaluates to this 0.
            parser.AddVariable("_h", 0);
            // Every one-letter name in the expression is replaced by one variable, so the same
            // expression is evaluated at the minimum, maximum and current value; function names
            // such as Sqrt are kept. For example, with min 0, max 10, value 4 and "x*2", this
            // gives MinNumber 0, MaxNumber 20 and Data 8.
            Regex regex = new Regex("(?<![a-z_])[a-z](?![a-z0-9_])", RegexOptions.IgnoreCase);
            // The three rewrites differ only in the variable substituted: n for the minimum, m for
            // the maximum and d for the current value.
            string dxpression1 = regex.Replace(expression, "n");
            string dxpression2 = regex.Replace(expression, "m");
            string dxpression3 = regex.Replace(expression, "d");
            return new HDNumberSliderParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                Data = parser.Evaluate(dxpression3)._Double,
                MinNumber = parser.Evaluate(dxpression1)._Double,
                MaxNumber = parser.Evaluate(dxpression2)._Double,
                Expression = param.Expression,
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// A panel's data is its UserText as typed, not its computed output.
        /// </summary>
        public static HDPanelParam CreatePanelParam(GH_Panel param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDPanelParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = param.UserText
            };
        }

        public static HDPointParam CreatePointParam(Param_Point param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDPointParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDRectangleParam CreateRectangleParam(Param_Rectangle param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDRectangleParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDStringParam CreateStringParam(Param_String param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // The string defaults to empty and is replaced by the first persistent item when one
            // exists.
            string value = "";
            if (param.PersistentDataCount > 0)
                param.PersistentData.AllData(true).First().CastTo<string>(out value);
            return new HDStringParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
                Data = value
            };
        }

        public static HDSurfaceParam CreateSurfaceParam(Param_Surface param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDSurfaceParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        public static HDVectorParam CreateVectorParam(Param_Vector param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new HDVectorParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ComponentType = param.GetType(),
            };
        }

        /// <summary>
        /// Maps a value list to a single-choice model whose current data is the first selected
        /// item.
        /// </summary>
        public static HDValueListParam CreateValueListParam(GH_ValueList param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // An empty list returns a bare model without name, order, GUID or type, which also
            // avoids indexing SelectedItems.
            if (param.ListItems.Count == 0) return new HDValueListParam(hd_doc);
            return new HDValueListParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ListSource = param.ListItems,
                Data = param.SelectedItems[0],
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Maps a value list to a multi-choice model whose items are copied into a new list, and no
        /// selection is set as Data.
        /// </summary>
        public static HDCheckListParam CreateCheckListParam(GH_ValueList param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            // Like the single-choice version, an empty list yields a bare model.
            if (param.ListItems.Count == 0) return new HDCheckListParam(hd_doc);
            return new HDCheckListParam(hd_doc)
            {
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid,
                ListSource = param.ListItems.Select(item => (GH_ValueListItem)item).ToList(),
                ComponentType = param.GetType()
            };
        }

        /// <summary>
        /// Output models carry only name, order, GUID and type, so they identify which parameter to
        /// read results from.
        /// </summary>
        public static OutputParam CreateOutputParam(IGH_Param param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new OutputParam(hd_doc)
            {
                ComponentType = param.GetType(),
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid
            };
        }

        /// <summary>
        /// This overload takes a whole component, so the output model refers to the component's
        /// GUID and type rather than to one of its parameters.
        /// </summary>
        public static OutputParam CreateOutputParam(GH_Component param, HDGHDocument hd_doc)
        {
            string name;
            int order;
            ParseParamName(param.NickName, param.GetType().Name, out name, out order);
            return new OutputParam(hd_doc)
            {
                ComponentType = param.GetType(),
                Name = name,
                Order = order,
                ComponentId = param.InstanceGuid
            };
        }
    }
}
