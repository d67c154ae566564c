/*
 * Holds a date-time input that starts as the moment of construction. Each write raises
 * DataChanged, and RawVal parses the value back into a DateTime.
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
    public class HDTimeParam : HDParamBase,IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        private object data = DateTime.Now;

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
        public DateTime RawVal
        {
            get
            {
                // Goes through ToString and then DateTime.TryParse in the current culture, so
                // fractions of a second in a stored DateTime are lost.
                if (DateTime.TryParse(Data.ToString(), out var val))
                    return val;
                else
                    return DateTime.Now;
            }
        }
        public HDTimeParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
