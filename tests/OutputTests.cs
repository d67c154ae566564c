/*
 * Loads outputs.xml and checks which objects count as outputs and in what order. It also checks
 * how output operations reach the underlying GH document: reading solved numbers, curves and
 * planes by component id, baking into the active Rhino document, the display switch, preview mode,
 * the enabled state, and solution events with running state and duration. Components are addressed
 * by fixed Guids that Id builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvaTo;
using FenvaTo.Core;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace XPanel.Tests
{
    public class OutputTests
    {
        /// <summary>
        /// n is zero-padded to twelve digits in the last group, so Id(11) gives
        /// 00000000-0000-0000-0001-000000000011.
        /// </summary>
        static Guid Id(int n) => new Guid($"00000000-0000-0000-0001-{n:D12}");
        /// <summary>
        /// Names are matched by suffix because an output can carry an "n&amp;" prefix, as in
        /// "1&amp;Curves".
        /// </summary>
        static OutputParam Output(HDGHDocument doc, string name) => doc.OutputParams.Single(o => o.Name.EndsWith(name));

        [Fact]
        public void Terminal_params_and_fed_components_are_the_outputs()
        {
            using var doc = Host.Load("outputs.xml");

            // Ordered by the n& prefix, then by name; an output param is labelled with its whole
            // nickname, and a blank one falls back to the type name.
            Assert.Equal(new[] { "Param_Point", "Show", "1&Curves", "2&Length" }, doc.OutputParams.Select(o => o.Name));
            // The parser has no input kind for planes.
            Assert.Equal(new[] { "Block", "Path", "Size", "Spot" }, doc.InputParams.Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public void Solved_values_are_read_from_the_outputs()
        {
            using var doc = Host.Load("outputs.xml");

            Assert.Equal(new[] { 3.0 }, doc.GetParamNumberValue(Id(11)));
            var curve = Assert.IsAssignableFrom<Curve>(doc.GetParamGeometryValue(Id(12)).Single());
            Assert.Equal(new Point3d(4, 2, 0), curve.GetBoundingBox(true).Max);
            Assert.Equal(new Point3d(1, 2, 3), doc.GetParamPlaneValue(Id(15)).Single().Origin);
            // An output with nothing solved gives an empty sequence, not null or an exception.
            Assert.Empty(doc.GetParamGeometryValue(Id(13)));
        }

        [Fact]
        public void An_output_bakes_right_after_load_and_not_once_its_display_is_off()
        {
            using var doc = Host.Load("outputs.xml");
            var rhino = RhinoDoc.ActiveDoc;
            var show = Output(doc, "Show");

            var ids = new List<Guid>();
            // The list is passed by ref and receives the ids of the Rhino objects created by the
            // bake.
            doc.BakeGeometry(show.ComponentId, ref ids);
            var baked = Assert.IsType<Brep>(rhino.Objects.Find(ids.Single()).Geometry);
            Assert.Equal(6.0, baked.GetBoundingBox(true).Volume);

            // Switching display off does two things: later bakes add nothing, and the GH
            // component's preview is hidden.
            show.IsDisplay = false;
            ids.Clear();
            doc.BakeGeometry(show.ComponentId, ref ids);
            Assert.Empty(ids);
            Assert.True(((IGH_PreviewObject)doc.GHDoc.FindObject(show.ComponentId, true)).Hidden);

            // Once its component is deleted from the definition, the display switch still goes through.
            doc.GHDoc.Objects.Remove(doc.GHDoc.FindObject(show.ComponentId, true));
            show.IsDisplay = true;
            Assert.True(show.IsDisplay);
        }

        [Fact]
        public void Display_mode_enabled_and_preview_reach_the_grasshopper_document()
        {
            using var doc = Host.Load("outputs.xml");

            doc.DisplayMode = GH_PreviewMode.Wireframe;
            // A visible mode forces preview on and Disabled turns it off again. Preview(true) then
            // forces it regardless of the mode.
            Assert.Equal((GH_PreviewMode.Wireframe, true), (doc.GHDoc.PreviewMode, doc.GHDoc.PreviewForced));
            doc.DisplayMode = GH_PreviewMode.Disabled;
            Assert.Equal((GH_PreviewMode.Disabled, false), (doc.GHDoc.PreviewMode, doc.GHDoc.PreviewForced));
            doc.Preview(true);
            Assert.True(doc.GHDoc.PreviewForced);

            doc.IsEnabled = false;
            var solutions = doc.GHDoc.SolutionCount;
            // While IsEnabled is false, NewSolution runs nothing, so the solution count stays the
            // same.
            doc.GHDoc.NewSolution(false);
            Assert.Equal((false, solutions), (doc.GHDoc.Enabled, doc.GHDoc.SolutionCount));
            // Running the solution switches the document on again.
            doc.RunSolution();
            Assert.Equal((true, solutions + 1), (doc.GHDoc.Enabled, doc.GHDoc.SolutionCount));
        }

        [Fact]
        public void Solution_events_reach_the_document_with_running_state_and_duration()
        {
            using var doc = Host.Load("outputs.xml");
            var seen = new List<string>();
            doc.SolutionStart += (s, e) => seen.Add($"start running={doc.IsRunning}");
            doc.SolutionEnd += (s, e) => seen.Add($"end running={doc.IsRunning}");
            // MaxValue acts as a sentinel, so the NotEqual below proves RunSolution wrote a
            // measured duration.
            doc.Duration = TimeSpan.MaxValue;

            doc.RunSolution();

            // Each event fires once per run. IsRunning is already true inside SolutionStart
            // handlers and back to false by SolutionEnd.
            Assert.Equal(new[] { "start running=True", "end running=False" }, seen);
            Assert.NotEqual(TimeSpan.MaxValue, doc.Duration);
        }
    }
}
