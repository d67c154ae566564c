/*
 * Holds a string input as an untyped object that starts empty. Each write raises DataChanged, and
 * RawVal gives the text form.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.DataSource;
using FenvaTo.Generic;
using System;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDStringParam : HDParamBase, IGHInputParam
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
                this.SetProperty( value, ref data);
                HDParamBase.DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Returns ToString of the stored object, so numbers or other types come back as their
        /// text.
        /// </summary>
        public string RawVal => data.ToString() ?? "";
        public HDStringParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
