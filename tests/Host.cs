using System;
using System.IO;
using System.Linq;
using FenvaTo;
using FenvaTo.Core.Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XPanel.Tests
{
    /// <summary>Rhino's part for the tests: Grasshopper installed once, definitions loaded as the panel loads them.</summary>
    public static class Host
    {
        public static readonly Grasshopper.GrasshopperPlugIn Grasshopper = new Grasshopper.GrasshopperPlugIn();

        public static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        public static HDGHDocument Load(string name)
        {
            GC.KeepAlive(Grasshopper);
            var doc = new GH_Parser().Load(Data(name), null, HGHDisplayMode.Web, true);
            doc.RunSolution();
            return doc;
        }

        public static T Input<T>(this HDGHDocument doc, string name) where T : HDParamBase => doc.InputParams.OfType<T>().Single(p => p.Name == name);
    }
}
