/*
 * Declares a Guid parameter that only reports ParamType.Input and forwards its owner.
 */
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;

namespace FenvaTo.Core
{
    public class HDGuidParam : HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;

        public HDGuidParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
