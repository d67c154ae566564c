/*
 * Holds a colour input that starts as black. Each write raises DataChanged, and Colors is a
 * separate list for each instance that sits beside the selected value.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.DataSource;
using FenvaTo.Generic;
using System;
using System.Collections.Generic;
using System.Drawing;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDColorParam : HDParamBase,IGHInputParam
    {

        public override ParamType ParamType => ParamType.Input;

        private object data = Color.Black;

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
        public Color RawVal
        {
            get
            {
                // A direct unboxing cast with no parsing, so this works only while Data holds a
                // System.Drawing.Color.
                return (Color)data;
            }
        }
        /// <summary>
        /// Each parameter gets its own list. It is not tied to Data or to ColorValueDataSource
        /// anywhere in this code.
        /// </summary>
        public List<Color> Colors { get; set; } = new List<Color>();
        public HDColorParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
