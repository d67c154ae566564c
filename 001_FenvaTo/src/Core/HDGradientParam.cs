/*
 * Holds a gradient input. It starts as the first of Grasshopper's gradient presets, and each write
 * raises DataChanged.
 */
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using FenvaTo.Interface;
using System;
using System.Collections.Generic;

namespace FenvaTo.Core
{
    public class HDGradientParam:HDParamBase,IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        /// <summary>
        /// Each instance reads GradientPresets[0] when it is constructed.
        /// </summary>
        private object data = Grasshopper.Kernel.Special.GH_GradientControl.GradientPresets[0];
        /// <summary>
        /// Static, so one list is shared by every HDGradientParam and by anything else that assigns
        /// to it.
        /// </summary>
        public static List<GH_Gradient> Gradients { get; set; } = new List<GH_Gradient>();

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
        public GH_Gradient RawVal
        {
            get
            {
                // Gives null whenever Data is not a GH_Gradient, for example after a string is
                // written.
                if (data is GH_Gradient val)
                    return val;
                return null;
            }
        }
        public HDGradientParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
