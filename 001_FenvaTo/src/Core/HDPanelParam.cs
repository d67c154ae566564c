/*
 * Holds panel text as an untyped object that starts empty. Each write raises DataChanged, and
 * RawVal exposes the value as text.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using Rhino.Geometry;
using System;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDPanelParam:HDParamBase,IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        private object data = "";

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
            }
        }
        /// <summary>
        /// Returns the stored value's ToString output. A non-string value such as 3 reads as "3".
        /// </summary>
        public string RawVal => data.ToString() ?? "";
        public HDPanelParam(HDGHDocument owner):base(owner)
        {
        }
    }
}
