/*
 * Declares an arc parameter that only reports ParamType.Input and passes its owning HDGHDocument
 * to HDParamBase.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using FenvaTo.Generic;
using Eto;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDArcParam:HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;

        public HDArcParam(HDGHDocument owner):base(owner)
        {           
        }
    }
}
