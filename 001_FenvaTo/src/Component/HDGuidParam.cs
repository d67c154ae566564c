/*
 * Subclass of HDParamBase whose constructor only sets Index to 14.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace FenvaTo.Component;

public class HDGuidParam : HDParamBase
{
    public HDGuidParam(GH_Document owner) : base(owner)
    {
        Index = 14;
    }
}
