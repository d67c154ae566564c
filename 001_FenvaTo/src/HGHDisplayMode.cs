using Grasshopper;
using Grasshopper.Kernel;
using FenvaTo.Generic;
using Rhino;

namespace FenvaTo
{
    /// <summary>
    /// Ordered from no display to showing both inputs and outputs; Web, the panel's mode, shows the outputs as Output does.
    /// </summary>
    public enum HGHDisplayMode
    {
        None,
        Output,
        InputAndOutput,
        Web
    }
}
