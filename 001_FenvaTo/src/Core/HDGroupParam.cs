/*
 * Groups other parameters by listing their Guids. It keeps the ParamType of HDParamBase instead of
 * declaring itself an input.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using FenvaTo.Core.Base;

namespace FenvaTo.Core
{
    public class HDGroupParam : HDParamBase
    {
        public List<Guid> ParamIds { get; set; } = new List<Guid>();

        public HDGroupParam(HDGHDocument doc) : base(doc)
        {
        }

        public HDGroupParam(List<Guid> ParamIds, HDGHDocument owner) : base(owner)
        {
            // Keeps the caller's list object itself, so later changes to that list show up here
            // and the other way round.
            this.ParamIds = ParamIds;
        }
    }
}
