/*
 * Declares a surface parameter that only reports ParamType.Input and forwards its owning document.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using Rhino.Geometry;
using Eto;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDSurfaceParam : HDParamBase
    {
        public override ParamType ParamType => ParamType.Input;
        public HDSurfaceParam(HDGHDocument owner) : base(owner)
        {
        }

    }
}
