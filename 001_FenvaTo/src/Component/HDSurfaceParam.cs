/*
 * Subclass of HDParamBase whose constructor only sets Index to 20.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace FenvaTo.Component;

public class HDSurfaceParam : HDParamBase
{
    public HDSurfaceParam(GH_Document owner) : base(owner)
    {
        Index = 20;
    }
}
