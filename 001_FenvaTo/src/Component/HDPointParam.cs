/*
 * Subclass of HDParamBase whose constructor only sets Index to 17.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace FenvaTo.Component;

public class HDPointParam : HDParamBase
{
    public HDPointParam(GH_Document owner) : base(owner)
    {
        Index = 17;
    }
}
