/*
 * Subclass of HDParamBase whose constructor only sets Index to 12.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDCurveParam : HDParamBase
{
    public HDCurveParam(GH_Document owner) : base(owner)
    {
        Index = 12;
    }
}
