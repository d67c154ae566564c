/*
 * Declares a box parameter that only reports ParamType.Input and forwards its owning document.
 */
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDBoxParam : HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;

        public HDBoxParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
