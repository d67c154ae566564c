/*
 * Subclass of HDParamBase whose constructor only sets Index to 8.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDArcParam : HDParamBase
{
    public HDArcParam(GH_Document owner) : base(owner)
    {
        Index = 8;
    }
}
