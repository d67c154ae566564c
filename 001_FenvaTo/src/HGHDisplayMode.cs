using Grasshopper;
using Grasshopper.Kernel;
using FenvaTo.Generic;
using Rhino;

namespace FenvaTo
{
    /// <summary>
    /// Ordered from no display to showing both inputs and outputs.
    /// </summary>
    public enum HGHDisplayMode
    {
        None,
        Output,
        InputAndOutput,
        Web
    }
}
