/*
 * Declares a brep parameter that adds nothing to HDParamBase except reporting ParamType.Input and
 * forwarding its owner.
 */
using Grasshopper;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using FenvaTo.Interface;
using System.Drawing.Drawing2D;

namespace FenvaTo.Core
{
    public class HDBrepParam : HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;

        public HDBrepParam(HDGHDocument owner) : base(owner)
        {
        }

    }
}
