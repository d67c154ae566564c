/*
 * Declares a rectangle parameter that only reports ParamType.Input and passes its owner to
 * HDParamBase.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using Eto;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDRectangleParam:HDParamBase
    {
        public override ParamType ParamType => ParamType.Input;

        public HDRectangleParam(HDGHDocument owner):base(owner)
        {           
        }
    }
}
