/*
 * Holds an ObservableCollection of value-list items with ListType fixed to CheckList. Adding or
 * removing items notifies collection listeners, but replacing the whole ListSource raises no
 * PropertyChanged. Its Index is 1, the same as HDValueListParam.
 */
using FenvaTo.Type;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special; // GH_ValueListItem
using System.Collections.ObjectModel;

namespace FenvaTo.Component;

public class HDCheckListParam : HDParamBase
{
    public ObservableCollection<GH_ValueListItem> ListSource { get; set; } = new();

    public readonly GH_ValueListMode ListType = GH_ValueListMode.CheckList;

    public HDCheckListParam(GH_Document owner) : base(owner)
    {
        Index = 1;
    }
}
