/*
 * Subclass of HDParamBase whose constructor only sets Index to 11.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDCircleParam : HDParamBase
{
    public HDCircleParam(GH_Document owner) : base(owner)
    {
        Index = 11;
    }
}
