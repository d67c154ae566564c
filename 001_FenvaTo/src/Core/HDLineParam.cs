/*
 * Declares a line parameter that only reports ParamType.Input and forwards its owning document.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDLineParam:HDParamBase
    {
        public override ParamType ParamType => ParamType.Input;

        public HDLineParam(HDGHDocument owner):base(owner)
        {
        }
    }
}
