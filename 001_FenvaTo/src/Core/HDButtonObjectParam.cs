/*
 * Stores a button's state as an untyped object that starts as an empty string. Each write raises
 * the static DataChanged event, and RawVal turns the stored value into a bool.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using FenvaTo.Interface;
using System;

namespace FenvaTo.Core
{
    public class HDButtonObjectParam : HDParamBase, IGHInputParam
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
        public bool RawVal
        {
            get
            {
                // The starting empty string fails bool.TryParse and gives false. Only text such as
                // "True" or "false" parses, in any letter case.
                if (bool.TryParse(Data.ToString(), out var val))
                {
                    return val;
                }
                else
                {
                    // Any value that is not boolean text reads as false, so false and unset look
                    // the same.
                    return false;
                }
            }
        }
        public HDButtonObjectParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
