/*
 * Declares a mesh parameter that only reports ParamType.Input.
 */
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;

namespace FenvaTo.Core
{
    public class HDMeshParam : HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;

        public HDMeshParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
