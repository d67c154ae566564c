/*
 * Input parameter whose value is picked from a list of Grasshopper value-list items. Assigning
 * Data sends a property-change notification and then raises the DataChanged handler shared by all
 * params, with this param as sender.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using FenvaTo.Interface;
using System;
using System.Collections.Generic;

namespace FenvaTo.Core
{
    public class HDValueListParam : HDParamBase, IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;

        private object data = "";
        public object Data
        {
            get => data;
            set
            {
                SetProperty(value, ref data);
                // Runs after SetProperty on every assignment, whether or not the value changed.
                DataChanged?.Invoke(this, new EventArgs());
            }
        }
        /// <summary>
        /// Null whenever Data is not a GH_ValueListItem, including the initial empty string.
        /// </summary>
        public GH_ValueListItem? RawVal => data as GH_ValueListItem;

        public List<GH_ValueListItem> ListSource { get; set; } = new();

        public readonly GH_ValueListMode ListType = GH_ValueListMode.DropDown;



        public HDValueListParam(HDGHDocument owner) : base(owner) { }

    }
}
