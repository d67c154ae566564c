/*
 * Holds an integer input as an untyped object that starts at 0. Each write raises DataChanged, and
 * RawVal parses the value as an int.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDIntParam : HDParamBase, IGHInputParam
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
                this.SetProperty( value, ref data);
                HDParamBase.DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int RawVal
        {
            get
            {
                // Parses the text form. For example, "12" gives 12. "3.5" or text out of int range
                // fails and gives int.MaxValue, so that value cannot be told apart from a real
                // int.MaxValue.
                if (int.TryParse(Data.ToString(), out var val))
                    return val;
                else
                    return int.MaxValue;
            }
        }
        public HDIntParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
