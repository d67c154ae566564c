/*
 * Holds a slider input that starts at 0. MaxNumber defaults to 10, MinNumber to 0, and Expression
 * to an empty string. Each write raises DataChanged.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDNumberSliderParam : HDParamBase,IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        private object data= 0;

        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                this.SetProperty( value, ref data);
                HDParamBase.DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public double MaxNumber { get; set; } = 10;
        public double MinNumber { get; set; } = 0;
        public string Expression { get; set; } = "";
        public double RawVal
        {
            get
            {
                // Converts through the text form, with no parsing fallback. It does not clamp to
                // MinNumber or MaxNumber, so a stored 15 reads as 15 even with the default maximum
                // of 10.
                return Convert.ToDouble(data.ToString());
            }
        }
        public HDNumberSliderParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
