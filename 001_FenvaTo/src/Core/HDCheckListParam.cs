/*
 * Holds a check-list selection. ListSource keeps the items on offer, and Data keeps the chosen one
 * as an untyped object that raises DataChanged on each write.
 */
using Grasshopper;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using System;
using System.Collections.Generic;

namespace FenvaTo.Core
{
    public class HDCheckListParam : HDParamBase
    {

        public override ParamType ParamType => ParamType.Input;
        private object data = "";
        public List<GH_ValueListItem> ListSource { get; set; } = new List<GH_ValueListItem>();
        /// <summary>
        /// The mode is fixed to CheckList for every instance and cannot be changed after
        /// construction.
        /// </summary>
        public readonly GH_ValueListMode ListType = GH_ValueListMode.CheckList;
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
        public GH_ValueListItem RawVal
        {
            get
            {
                // Only a stored GH_ValueListItem comes back as itself. The starting empty string,
                // or any other type, gives null, so callers must check for null.
                if(data is GH_ValueListItem val)
                    return val;
                return null;
            }
            
        }
        public HDCheckListParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
