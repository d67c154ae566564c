/*
 * Declares a curve parameter that only reports ParamType.Input and forwards its owning document.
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
    public class HDCurveParam : HDParamBase
    {
        public override ParamType ParamType => ParamType.Input;

        public HDCurveParam(HDGHDocument owner):base(owner)
        {
        }
    }
}
