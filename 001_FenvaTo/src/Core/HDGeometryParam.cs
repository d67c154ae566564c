/*
 * Declares a geometry parameter that only reports ParamType.Input and forwards its owner.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDGeometryParam:HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;

        public HDGeometryParam(HDGHDocument owner):base(owner)
        {
        }
    }
}
