/*
 * Subclass of HDParamBase whose constructor only sets Index to 19.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace FenvaTo.Component;

public class HDLineParam : HDParamBase
{
    public HDLineParam(GH_Document owner) : base(owner)
    {
        Index = 19;
    }
}
