using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FenvaTo;
using FenvaTo.Core;
using FenvaTo.Core.Base;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Xunit;

namespace XPanel.Tests
{
    public class InputTests
    {
        internal static IEnumerable<IGH_Goo> Downstream(HDGHDocument doc, int n) =>
            ((IGH_Param)doc.GHDoc.FindObject(new Guid($"00000000-0000-0000-0000-{200 + n:D12}"), false)).VolatileData.AllData(true);

        internal static object Single(HDGHDocument doc, int n) => ((dynamic)Downstream(doc, n).Single()).Value;

        [Fact]
        public void Every_input_kind_is_found_with_name_order_and_group()
        {
            using var doc = Host.Load("inputs.xml");
            var kinds = doc.InputParams.ToDictionary(p => p.Name, p => p.GetType().Name);

            Assert.Equal(new Dictionary<string, string>
            {
                ["Width"] = "HDNumberSliderParam", ["Toggle"] = "HDBoolParam", ["BoolParam"] = "HDBoolParam",
                ["Drop"] = "HDValueListParam", ["Check"] = "HDCheckListParam", ["Grad"] = "HDGradientParam",
                ["Panel"] = "HDPanelParam", ["Num"] = "HDNumberParam", ["Int"] = "HDIntParam", ["Str"] = "HDStringParam",
                ["Time"] = "HDTimeParam", ["Colour"] = "HDColorParam", ["Swatch"] = "HDColorParam", ["File"] = "HDFilePathParam",
                ["Button"] = "HDButtonObjectParam", ["Point"] = "HDPointParam", ["Curve"] = "HDCurveParam", ["Brep"] = "HDBrepParam",
                ["Mesh"] = "HDMeshParam", ["Box"] = "HDBoxParam", ["Rectangle"] = "HDRectangleParam", ["Arc"] = "HDArcParam",
                ["Circle"] = "HDCircleParam", ["Line"] = "HDLineParam", ["Vector"] = "HDVectorParam", ["Surface"] = "HDSurfaceParam",
                ["Geometry"] = "HDGeometryParam", ["Guid"] = "HDGuidParam",
            }.OrderBy(k => k.Key), kinds.OrderBy(k => k.Key));

            // "n&Name" orders: unnumbered (0) first by name, then Width (1) and Num (2).
            Assert.Equal(new[] { "Width", "Num" }, doc.InputParams.Skip(doc.InputParams.Count - 2).Select(p => p.Name));
            Assert.Equal("Size", doc.Input<HDNumberSliderParam>("Width").Group.Name);
            Assert.Equal("Size", doc.Input<HDNumberParam>("Num").Group.Name);
            Assert.Null(doc.Input<HDIntParam>("Int").Group);
        }

        [Fact]
        public void Initial_values_come_from_the_definition()
        {
            using var doc = Host.Load("inputs.xml");

            var slider = doc.Input<HDNumberSliderParam>("Width");
            // Range and value pass through the slider's expression, whose function name stays as written.
            Assert.Equal((0.0, 20.0, 8.0, "abs(x)*2"), (slider.MinNumber, slider.MaxNumber, slider.RawVal, slider.Expression));
            Assert.True(doc.Input<HDBoolParam>("Toggle").RawVal);
            Assert.False(doc.Input<HDBoolParam>("BoolParam").RawVal);
            var drop = doc.Input<HDValueListParam>("Drop");
            Assert.Equal("A", drop.RawVal.Name);
            Assert.Equal(new[] { "A", "B" }, drop.ListSource.Select(i => i.Name));
            Assert.Equal(new[] { "X", "Y" }, doc.Input<HDCheckListParam>("Check").ListSource.Select(i => i.Name));
            Assert.Equal(Color.Red.ToArgb(), doc.Input<HDGradientParam>("Grad").RawVal[0].ColourLeft.ToArgb());
            Assert.Equal("hi", doc.Input<HDPanelParam>("Panel").RawVal);
            Assert.Equal((1.5, 3, "abc"), (doc.Input<HDNumberParam>("Num").RawVal, doc.Input<HDIntParam>("Int").RawVal, doc.Input<HDStringParam>("Str").RawVal));
            // Colour inputs start red and write that back into the definition.
            Assert.Equal(Color.Red, Single(doc, 12));
            Assert.Equal(Color.Red, Single(doc, 13));
        }
    }
}
