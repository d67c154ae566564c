/*
 * Loads Grasshopper definitions from the test data folder, through GH_Parser directly or through
 * Host.Load as the panel does. It checks the inputs, outputs and solved values the loaded document
 * exposes, and the three failures: a missing file, a file the reader rejects, and Grasshopper not
 * installed. The last test uninstalls the Grasshopper plug-in and re-creates it in finally, so
 * later tests still find it.
 */
using System;
using System.IO;
using System.Linq;
using FenvaTo;
using FenvaTo.Core;
using Grasshopper.Kernel;
using Xunit;

namespace XPanel.Tests
{
    public class LoadTests
    {
        [Fact]
        public void Load_as_the_panel_does_gives_inputs_outputs_and_solved_values()
        {
            using var doc = Host.Load("basic.xml");

            Assert.Equal(new[] { "Width", "Flag", "Label" }, doc.InputParams.Select(p => p.Name));
            Assert.Equal(4.0, doc.Input<HDNumberSliderParam>("Width").RawVal);
            Assert.True(doc.Input<HDBoolParam>("Flag").RawVal);
            Assert.Equal("hello", doc.Input<HDPanelParam>("Label").RawVal);
            Assert.Equal(new[] { "Result", "Text" }, doc.OutputParams.Select(p => p.Name));
            // Solved values are fetched by the output's ComponentId, and here that gives a single
            // number.
            Assert.Equal(new[] { 4.0 }, doc.GetParamNumberValue(doc.OutputParams[0].ComponentId));
            // The load took the definition out of the recent-files list again.
            Assert.DoesNotContain(Grasshopper.Instances.MruServer.Records, r => r.FilePath == doc.FilePath);
        }

        [Fact]
        public void Load_of_a_missing_file_throws_FileNotFound()
        {
            Assert.Throws<FileNotFoundException>(() => new GH_Parser().Load(Host.Data("missing.xml"), null, HGHDisplayMode.Web, true));
        }

        [Fact]
        public void Load_of_a_file_the_reader_cannot_open_throws()
        {
            GC.KeepAlive(Host.Grasshopper);
            Assert.Throws<InvalidOperationException>(() => new GH_Parser().Load(Host.Data("unreadable.xml"), null, HGHDisplayMode.Web, true));
        }

        [Fact]
        public void Load_without_Grasshopper_installed_throws()
        {
            Host.Grasshopper.Uninstall();
            try
            {
                // Assert.Throws<Exception> requires exactly the base Exception type, not a
                // subclass, carrying this message.
                var e = Assert.Throws<Exception>(() => new GH_Parser().Load(Host.Data("basic.xml"), null, HGHDisplayMode.Web, true));
                Assert.Equal("Grasshopper is not installed", e.Message);
            }
            finally
            {
                new Grasshopper.GrasshopperPlugIn();
            }
        }
    }
}
