/*
 * Holds a string Data that starts empty and notifies on each set. The constructor sets Index to 5.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;

namespace FenvaTo.Component;

public class HDStringParam : HDParamBase
{
    public string Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }
    private string data = "";

    public HDStringParam(GH_Document owner) : base(owner)
    {
        Index = 5;
    }
}
