/*
 * Subclass of HDParamBase whose constructor only sets Index to 9.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDBoxParam : HDParamBase
{
    public HDBoxParam(GH_Document owner) : base(owner)
    {
        Index = 9;
    }
}
