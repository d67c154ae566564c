/*
 * Subclass of HDParamBase whose constructor only sets Index to 13.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace FenvaTo.Component;

public class HDGeometryParam : HDParamBase
{
    public HDGeometryParam(GH_Document owner) : base(owner)
    {
        Index = 13;
    }
}
