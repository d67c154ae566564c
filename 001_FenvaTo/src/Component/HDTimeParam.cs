/*
 * Holds a DateTime Data set to the local time when the instance is built, and it notifies on each
 * set. The constructor sets Index to -2.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;

namespace FenvaTo.Component;

public class HDTimeParam : HDParamBase
{
    public DateTime Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }
    private DateTime data = DateTime.Now;

    public HDTimeParam(GH_Document owner) : base(owner)
    {
        Index = -2;
    }
}
