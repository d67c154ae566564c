/*
 * Subclass of HDParamBase whose constructor only sets Index to 10.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDBrepParam : HDParamBase
{
    public HDBrepParam(GH_Document owner) : base(owner)
    {
        Index = 10;
    }
}
