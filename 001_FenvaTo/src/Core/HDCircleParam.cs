/*
 * Declares a circle parameter that adds nothing beyond reporting ParamType.Input and passing the
 * owner to HDParamBase.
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
    public class HDCircleParam:HDParamBase
    {
        public override ParamType ParamType => ParamType.Input;
        public HDCircleParam(HDGHDocument owner):base(owner)
        {           
        }
    }
}
