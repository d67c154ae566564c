/*
 * Subclass of HDParamBase whose constructor only sets Index to 15, adding no data.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;
namespace FenvaTo.Component;

public class HDMeshParam : HDParamBase
{
    public HDMeshParam(GH_Document owner) : base(owner)
    {
        Index = 15;
    }
}
