/*
 * Holds a boolean input as an untyped object. Every write raises the shared
 * HDParamBase.DataChanged event, and RawVal reads the value back by parsing its text.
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
    public class HDBoolParam : HDParamBase, IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        private object data = true;

        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                this.SetProperty( value, ref data);
                // DataChanged is reached through the type name, so it is a static event: its
                // handlers get writes from every parameter instance, and it also fires when the
                // value written repeats the old one.
                HDParamBase.DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public bool RawVal
        {
            get
            {
                // The default true becomes "True" and parses to true. Any text bool.TryParse
                // rejects, such as "yes", gives false.
                if (bool.TryParse(Data.ToString(), out var val))

                    return val;
                else
                    return false;
            }
        }

        public HDBoolParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
