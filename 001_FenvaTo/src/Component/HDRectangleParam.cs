/*
 * Subclass of HDParamBase whose constructor only sets Index to 18, adding no data.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDRectangleParam : HDParamBase
{
    public HDRectangleParam(GH_Document owner) : base(owner)
    {
        Index = 18;
    }
}
