using System;
using System.Drawing;
using System.Linq;
using FenvaTo.Core;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Xunit;

namespace XPanel.Tests
{
    /// <summary>Edits made as the panel's controls make them reach the definition and re-solve.</summary>
    public class EditTests
    {
        static T Object<T>(FenvaTo.HDGHDocument doc, int n) where T : class, IGH_DocumentObject =>
            doc.GHDoc.FindObject<T>(new Guid($"00000000-0000-0000-0000-{n:D12}"), true);

        [Fact]
        public void Special_objects_take_the_edit_and_the_downstream_data_shows_it()
        {
            using var doc = Host.Load("inputs.xml");

            doc.Input<HDNumberSliderParam>("Width").Data = 6.0;
            Assert.Equal(6m, Object<GH_NumberSlider>(doc, 1).CurrentValue);
            Assert.Equal(6.0, InputTests.Single(doc, 1));

            doc.Input<HDBoolParam>("Toggle").Data = false;
            Assert.False(Object<GH_BooleanToggle>(doc, 2).Value);
            Assert.Equal(false, InputTests.Single(doc, 2));

            var drop = doc.Input<HDValueListParam>("Drop");
            drop.Data = drop.ListSource[1];
            Assert.Equal("B", Object<GH_ValueList>(doc, 4).SelectedItems.Single().Name);
            Assert.Equal(2.0, InputTests.Single(doc, 4));

            // The check-list view ticks the item itself, then hands it to the param.
            var check = doc.Input<HDCheckListParam>("Check");
            check.ListSource[1].Selected = true;
            check.Data = check.ListSource[1];
            Assert.Equal(new[] { "x", "y" }, InputTests.Downstream(doc, 5).Select(g => g.ToString()));

            var grad = doc.Input<HDGradientParam>("Grad");
            grad.Data = HDGradientParam.Gradients[2];
            Assert.Same(HDGradientParam.Gradients[2], Object<GH_GradientControl>(doc, 6).Gradient);
            Assert.Equal(Color.Blue, ((dynamic)InputTests.Downstream(doc, 6).First()).Value);

            doc.Input<HDPanelParam>("Panel").Data = "bye";
            Assert.Equal("bye", Object<GH_Panel>(doc, 7).UserText);
            Assert.Equal("bye", InputTests.Single(doc, 7));

            doc.Input<HDColorParam>("Swatch").Data = Color.Green;
            Assert.Equal(Color.Green, Object<GH_ColourSwatch>(doc, 13).SwatchColour);
            Assert.Equal(Color.Green, InputTests.Single(doc, 13));

            doc.Input<HDButtonObjectParam>("Button").Data = true;
            Assert.True(Object<GH_ButtonObject>(doc, 15).ButtonDown);
            Assert.Equal(true, InputTests.Single(doc, 15));
        }

        [Fact]
        public void Plain_params_take_the_edit_as_persistent_data()
        {
            using var doc = Host.Load("inputs.xml");

            doc.Input<HDBoolParam>("BoolParam").Data = true;
            doc.Input<HDNumberParam>("Num").Data = "2.5";
            doc.Input<HDIntParam>("Int").Data = "7";
            doc.Input<HDStringParam>("Str").Data = "xyz";
            doc.Input<HDTimeParam>("Time").Data = "2025-01-02";
            doc.Input<HDColorParam>("Colour").Data = Color.Blue;

            Assert.Equal(true, InputTests.Single(doc, 3));
            Assert.Equal(2.5, InputTests.Single(doc, 8));
            Assert.Equal(7, InputTests.Single(doc, 9));
            Assert.Equal("xyz", InputTests.Single(doc, 10));
            Assert.Equal(new DateTime(2025, 1, 2), InputTests.Single(doc, 11));
            Assert.Equal(Color.Blue, InputTests.Single(doc, 12));
        }
    }
}
