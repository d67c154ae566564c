// Example for the FenvaTo library: loads a definition as the XPanel panel does, prints its inputs
// and outputs, applies Name=value arguments to the named inputs as the panel's controls would,
// and prints the outputs after the new solution.
//   mono FenvaTo.Example.exe sample.xml Width=7 Flag=false Label=hi
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using FenvaTo;
using FenvaTo.Core;
using FenvaTo.Core.Base;
using Grasshopper.Kernel;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: mono FenvaTo.Example.exe <definition> [Name=value ...]");
            return 1;
        }
        // Rhino's part: Grasshopper is installed before a definition is loaded.
        new Grasshopper.GrasshopperPlugIn();

        var doc = new GH_Parser().Load(Path.GetFullPath(args[0]), null, HGHDisplayMode.Web, true);
        doc.RunSolution();

        Console.WriteLine("Inputs:");
        foreach (var p in doc.InputParams)
            Console.WriteLine($"  {p.Name} ({p.GetType().Name}) = {p.GetType().GetProperty("Data")?.GetValue(p)}");
        PrintOutputs(doc, "Outputs:");

        foreach (var arg in args.Skip(1))
        {
            var parts = arg.Split(new[] { '=' }, 2);
            var input = doc.InputParams.FirstOrDefault(p => p.Name == parts[0]);
            if (input == null || parts.Length < 2)
            {
                Console.WriteLine($"No input named {parts[0]}");
                return 1;
            }
            Console.WriteLine($"Set {input.Name} = {parts[1]}");
            switch (input)
            {
                case HDNumberSliderParam slider: slider.Data = double.Parse(parts[1], CultureInfo.InvariantCulture); break;
                case HDBoolParam toggle: toggle.Data = bool.Parse(parts[1]); break;
                default: input.GetType().GetProperty("Data")?.SetValue(input, parts[1]); break;
            }
        }
        if (args.Length > 1) PrintOutputs(doc, "Outputs after the changes:");
        doc.Dispose();
        return 0;
    }

    static void PrintOutputs(HDGHDocument doc, string title)
    {
        Console.WriteLine(title);
        foreach (var o in doc.OutputParams)
        {
            var values = (doc.GHDoc.FindObject(o.ComponentId, true) as IGH_Param)?.VolatileData.AllData(true).Select(g => g.ToString());
            Console.WriteLine($"  {o.Name} = {string.Join(", ", values ?? Enumerable.Empty<string>())}");
        }
    }
}
