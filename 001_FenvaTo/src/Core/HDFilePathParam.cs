/*
 * Holds a file path as an untyped object that starts empty. Each write raises DataChanged, and
 * RawVal exposes the value as a string.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.Generic;
using System;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDFilePathParam:HDParamBase,IGHInputParam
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
        /// Gives the text form of whatever Data holds. The starting value reads as an empty string.
        /// </summary>
        public string RawVal => Data.ToString() ?? "";
        public HDFilePathParam(HDGHDocument owner):base(owner)
        {
        }
    }
}
