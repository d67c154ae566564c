/*
 * Adds two points and a line to the active Rhino document, selects them, and reads the selection
 * through XSelector as point, curve or Guid references. The picked points are written into the
 * Spot input, and the solved values on its output are checked. The second test counts GH solutions
 * while a referenced Rhino object is deleted, undeleted and undone, then again after disabling and
 * after disposing the document.
 */
using System;
using System.Linq;
using FenvaTo.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace XPanel.Tests
{
    /// <summary>Geometry picked from the Rhino document for an input, and the events that keep it current.</summary>
    public class ReferenceTests
    {
        static readonly Guid Spot = new Guid("00000000-0000-0000-0001-000000000003");
        static readonly Guid SpotOut = new Guid("00000000-0000-0000-0001-000000000013");

        /// <summary>
        /// Earlier selections are cleared so XSelector sees only these three objects. Their Rhino
        /// ids are returned in the order they were added.
        /// </summary>
        static (Guid a, Guid b, Guid line) AddAndSelect()
        {
            var objects = RhinoDoc.ActiveDoc.Objects;
            objects.UnselectAll();
            var ids = (objects.Add(new Point(new Point3d(1, 1, 0))), objects.Add(new Point(new Point3d(2, 2, 0))),
                objects.Add(new Line(Point3d.Origin, new Point3d(5, 0, 0)).ToNurbsCurve()));
            objects.Select(new[] { ids.Item1, ids.Item2, ids.Item3 });
            return ids;
        }

        /// <summary>What the input's pick menu does with the picked references.</summary>
        static void Pick(FenvaTo.HDGHDocument doc, Guid input, System.Collections.Generic.List<object> picked)
        {
            doc.SetParamData(input, picked);
            // SetParamData alone does not recompute. Expiring the input with true starts a new
            // solution.
            doc.GHDoc.FindObject(input, true).ExpireSolution(true);
        }

        [Fact]
        public void Selected_objects_are_picked_for_the_input_kind_and_reach_the_solution()
        {
            using var doc = Host.Load("outputs.xml");
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            // With nothing selected, an empty list comes back.
            Assert.Empty(XSelector.GetPointReference(true));

            var (a, b, line) = AddAndSelect();
            // With true only one point reference comes back, the first point a. With false, as
            // passed to Pick below, both points are returned.
            var one = Assert.IsType<GH_Point>(XSelector.GetPointReference(true).Single());
            Assert.Equal(a, one.ReferenceID);
            Assert.Equal(line, ((GH_Curve)XSelector.GetCurveReference(true).Single()).ReferenceID);
            // Guid references include every selected object whatever its kind, in the order they
            // were added.
            Assert.Equal(new object[] { a, b, line }, XSelector.GetGuidReference(false));

            Pick(doc, Spot, XSelector.GetPointReference(false));

            var solved = ((IGH_Param)doc.GHDoc.FindObject(SpotOut, true)).VolatileData.AllData(true).Cast<GH_Point>();
            Assert.Equal(new[] { new Point3d(1, 1, 0), new Point3d(2, 2, 0) }, solved.Select(p => p.Value));
        }

        [Fact]
        public void Changes_to_referenced_objects_and_undo_resolve_until_disposed()
        {
            // This document is not in a using block, because the test disposes it part way through
            // and checks what follows.
            var doc = Host.Load("outputs.xml");
            var (a, _, _) = AddAndSelect();
            Pick(doc, Spot, XSelector.GetPointReference(false));
            var objects = RhinoDoc.ActiveDoc.Objects;
            int Solutions() => doc.GHDoc.SolutionCount;

            var before = Solutions();
            objects.Add(new Point(new Point3d(9, 9, 9)));
            // A new object that nothing references starts no solution. Deleting the referenced
            // point does.
            Assert.Equal(before, Solutions());
            objects.Delete(new[] { a }, true);
            Assert.Equal(before + 1, Solutions());
            objects.Undelete(a);
            Assert.Equal(before + 2, Solutions());
            // Undo of the change to the referenced point also triggers exactly one solution.
            RhinoApp.RunScript("_Undo", false);
            Assert.Equal(before + 3, Solutions());

            // While the document is disabled, deleting the referenced point starts no solution.
            doc.IsEnabled = false;
            objects.Delete(new[] { a }, true);
            Assert.Equal(before + 3, Solutions());

            // GHDoc is kept before Dispose so its count can still be read. After disposal the undo
            // starts no solution.
            var gh = doc.GHDoc;
            doc.Dispose();
            RhinoApp.RunScript("_Undo", false);
            Assert.Equal(before + 3, gh.SolutionCount);
        }
    }
}
