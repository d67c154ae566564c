// STAND-IN for the host's Grasshopper SDK: the special objects a user drives (slider, toggle,
// value list, panel, swatch, button, gradient), groups, the custom preview component, and the
// slider expression parser. Each outputs its current value when a solution runs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI.Base
{
    public class GH_SliderBase
    {
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; } = 10;
        public decimal Value { get; set; }
        public int DecimalPlaces { get; set; } = 2;
    }
}

namespace Grasshopper.GUI.Gradient
{
    public class GH_Grip
    {
        public GH_Grip(double parameter, Color colour)
        {
            Parameter = parameter;
            ColourLeft = colour;
            ColourRight = colour;
        }

        public double Parameter { get; set; }
        public Color ColourLeft { get; set; }
        public Color ColourRight { get; set; }
    }

    public class GH_Gradient
    {
        readonly List<GH_Grip> grips = new List<GH_Grip>();

        public int GripCount => grips.Count;
        public GH_Grip this[int index] => grips[index];
        public GH_Grip get_Grip(int index) => grips[index];

        /// <summary>Grips are kept in the order of their parameters.</summary>
        public void AddGrip(GH_Grip grip)
        {
            grips.Add(grip);
            grips.Sort((a, b) => a.Parameter.CompareTo(b.Parameter));
        }
    }
}

namespace Grasshopper.Kernel.Special
{
    public enum GH_ValueListMode { CheckList, DropDown, Sequence, Cycle }

    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression)
        {
            Name = name;
            Expression = expression;
        }

        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        /// <summary>A number when the expression is one, else its text.</summary>
        public IGH_Goo Value => double.TryParse(Expression, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
            ? new GH_Number(d) : (IGH_Goo)new GH_String(Expression);
    }

    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueListMode ListMode { get; set; } = GH_ValueListMode.DropDown;
        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public List<GH_ValueListItem> SelectedItems => ListItems.Where(i => i.Selected).ToList();

        /// <summary>Makes the item at the index the only selected one; an index out of range changes nothing.</summary>
        public void SelectItem(int index)
        {
            if (index < 0 || index >= ListItems.Count) return;
            for (int i = 0; i < ListItems.Count; i++) ListItems[i].Selected = i == index;
        }

        /// <summary>
        /// Each selected item's expression is read only as an invariant-culture number and is
        /// otherwise passed on as its raw text, while Grasshopper evaluates it as an expression.
        /// </summary>
        protected override IEnumerable<IGH_Goo> LocalData() => SelectedItems.Select(i => i.Value);
    }

    public class GH_NumberSlider : GH_Param<GH_Number>
    {
        public GH_SliderBase Slider { get; } = new GH_SliderBase();
        /// <summary>The expression applied to the value, with x as the value; null when none.</summary>
        public string Expression { get; set; }
        public decimal CurrentValue => Slider.Value;

        /// <summary>
        /// Sets the value, rounded to the slider's decimals, and solves again; a value outside the
        /// range is refused.
        /// </summary>
        public bool TrySetSliderValue(decimal value)
        {
            if (value < Slider.Minimum || value > Slider.Maximum) return false;
            Slider.Value = Math.Round(value, Slider.DecimalPlaces);
            ExpireSolution(true);
            return true;
        }

        protected override IEnumerable<IGH_Goo> LocalData()
        {
            // The Expression property is ignored here, so the raw slider value is output, while
            // Grasshopper applies the slider's expression to the value first.
            yield return new GH_Number(Convert.ToDouble(CurrentValue));
        }
    }

    public class GH_Panel : GH_Param<GH_String>
    {
        public string UserText { get; set; } = "";

        protected override IEnumerable<IGH_Goo> LocalData()
        {
            yield return new GH_String(UserText);
        }
    }

    public class GH_BooleanToggle : GH_Param<GH_Boolean>
    {
        public bool Value { get; set; }

        protected override IEnumerable<IGH_Goo> LocalData()
        {
            yield return new GH_Boolean(Value);
        }
    }

    public class GH_ColourSwatch : GH_Param<GH_Colour>
    {
        public Color SwatchColour { get; set; } = Color.Black;

        protected override IEnumerable<IGH_Goo> LocalData()
        {
            yield return new GH_Colour(SwatchColour);
        }
    }

    public class GH_ButtonObject : GH_Param<GH_Boolean>
    {
        public bool ButtonDown { get; set; }

        protected override IEnumerable<IGH_Goo> LocalData()
        {
            yield return new GH_Boolean(ButtonDown);
        }
    }

    /// <summary>Outputs the colours of its gradient's grips.</summary>
    public class GH_GradientControl : GH_Component
    {
        public GH_GradientControl()
        {
            Params.Input.Add(new Param_Number { NickName = "Parameter" });
            // The Parameter input is ignored and one colour per grip (its left colour) is output,
            // while Grasshopper's gradient outputs the colour at each parameter fed to it.
            Params.Output.Add(new GH_OutputParam<GH_Colour>(() =>
                Enumerable.Range(0, Gradient.GripCount).Select(i => (IGH_Goo)new GH_Colour(Gradient[i].ColourLeft))) { NickName = "Colour" });
        }

        public static List<GH_Gradient> GradientPresets { get; } = new List<GH_Gradient>
        {
            Preset(Color.Black, Color.White),
            Preset(Color.Red, Color.Yellow, Color.Green),
            Preset(Color.Blue, Color.Cyan, Color.White),
        };

        static GH_Gradient Preset(params Color[] colours)
        {
            var g = new GH_Gradient();
            for (int i = 0; i < colours.Length; i++) g.AddGrip(new GH_Grip((double)i / (colours.Length - 1), colours[i]));
            return g;
        }

        public GH_Gradient Gradient { get; set; } = GradientPresets[0];
    }

    public class GH_Group : GH_DocumentObject
    {
        public List<Guid> ObjectIDs { get; } = new List<Guid>();
    }
}

namespace Grasshopper.Kernel.Components
{
    /// <summary>Previews the geometry fed to its first input, with the colour fed to the second.</summary>
    public class GH_CustomPreviewComponent : GH_Component
    {
        public GH_CustomPreviewComponent()
        {
            Params.Input.Add(new Param_Geometry { NickName = "Geometry" });
            Params.Input.Add(new Param_Colour { NickName = "Material" });
        }

        public bool IncludeInRender { get; set; }
    }
}

namespace Grasshopper.Kernel.Expressions
{
    /// <summary>
    /// Holds only a double here, while Grasshopper's variant can also hold other types such as text
    /// and booleans.
    /// </summary>
    public class GH_Variant
    {
        public GH_Variant(double value) { _Double = value; }
        public double _Double { get; }
    }

    /// <summary>Evaluates arithmetic: numbers, variables, + - * / ^, unary minus, parentheses and one-argument functions.</summary>
    public class GH_ExpressionParser
    {
        readonly Dictionary<string, double> variables = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// This stub knows only these eight one-argument functions, while Grasshopper's parser
        /// knows many more, including some that take several arguments.
        /// </summary>
        static readonly Dictionary<string, Func<double, double>> functions = new Dictionary<string, Func<double, double>>(StringComparer.OrdinalIgnoreCase)
        {
            ["abs"] = Math.Abs, ["sqrt"] = Math.Sqrt, ["sin"] = Math.Sin, ["cos"] = Math.Cos, ["tan"] = Math.Tan, ["exp"] = Math.Exp, ["ln"] = Math.Log, ["log"] = Math.Log10,
        };
        string text;
        int pos;

        public void AddVariable(string name, double value) => variables[name] = value;

        public GH_Variant Evaluate(string expression)
        {
            text = expression.Replace(" ", "");
            pos = 0;
            var value = Sum();
            if (pos != text.Length) throw new FormatException($"Unexpected '{text[pos]}' in {expression}");
            return new GH_Variant(value);
        }

        bool Take(char c)
        {
            if (pos < text.Length && text[pos] == c) { pos++; return true; }
            return false;
        }

        double Sum()
        {
            var v = Product();
            while (true)
            {
                if (Take('+')) v += Product();
                else if (Take('-')) v -= Product();
                else return v;
            }
        }

        double Product()
        {
            var v = Power();
            while (true)
            {
                if (Take('*')) v *= Power();
                else if (Take('/')) v /= Power();
                else return v;
            }
        }

        double Power()
        {
            var v = Unary();
            return Take('^') ? Math.Pow(v, Power()) : v;
        }

        double Unary() => Take('-') ? -Unary() : Take('+') ? Unary() : Primary();

        double Primary()
        {
            if (Take('('))
            {
                var v = Sum();
                if (!Take(')')) throw new FormatException("Missing ')'");
                return v;
            }
            int start = pos;
            if (pos < text.Length && (char.IsLetter(text[pos]) || text[pos] == '_'))
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
                var name = text.Substring(start, pos - start);
                if (functions.TryGetValue(name, out var function) && Take('('))
                {
                    var argument = Sum();
                    if (!Take(')')) throw new FormatException("Missing ')'");
                    return function(argument);
                }
                if (!variables.TryGetValue(name, out var value)) throw new FormatException($"Unknown variable {name}");
                return value;
            }
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            if (start == pos) throw new FormatException($"Number expected at {pos}");
            return double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
        }
    }
}
