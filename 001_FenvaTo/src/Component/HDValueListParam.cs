/*
 * Holds the chosen item of a drop-down value list in Data, with the candidate items in ListSource.
 * ListType is fixed to DropDown, while HDCheckListParam shares Index 1 but uses CheckList.
 * ListSource is a plain List, so adding or removing items raises no notification.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using System.ComponentModel;

namespace FenvaTo.Component;

public class HDValueListParam : HDParamBase
{
    /// <summary>
    /// 组件值
    /// </summary>
    public GH_ValueListItem Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// There is no initializer, so Data is null until assigned. Nothing here requires it to be one
    /// of ListSource's items.
    /// </summary>
    private GH_ValueListItem data;

    /// <summary>
    /// 列表展示方式
    /// </summary>
    public readonly GH_ValueListMode ListType = GH_ValueListMode.DropDown;

    /// <summary>
    /// 组件列表数据源
    /// </summary>
    public List<GH_ValueListItem> ListSource { get; set; } = new();


    public HDValueListParam(GH_Document owner) : base(owner)
    {
        Index = 1;
    }
}
