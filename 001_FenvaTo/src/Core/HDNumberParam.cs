/*
 * Holds a numeric input that starts at 0. Of the shown inputs, it is the only one that also sends
 * each new value on to UpdateInternalData after raising DataChanged.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDNumberParam : HDParamBase, IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        private object data = 0;


        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                this.SetProperty(value, ref data);
                HDParamBase.DataChanged?.Invoke(this, EventArgs.Empty);
                // Sends the value as a one-item list. DataChanged handlers run before this call.
                UpdateInternalData(new List<object>() { value });
            }
        }
        public double RawVal
        {
            get
            {
                // Parsing uses the current culture. "2.5" gives 2.5 under a culture with a dot
                // decimal separator, and text that fails gives double.MaxValue.
                if (double.TryParse(Data.ToString(), out var val))
                    return val;
                else
                    return double.MaxValue;
            }
        }
        public HDNumberParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
