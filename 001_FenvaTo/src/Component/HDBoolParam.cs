/*
 * Holds a bool Data value that starts true and raises PropertyChanged on every set, even when the
 * value is unchanged; the constructor sets Index to -1.
 */
using FenvaTo.Type;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDBoolParam : HDParamBase
{
    public bool Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }
    private bool data = true;

    public HDBoolParam(GH_Document owner) : base(owner)
    {
        Index = -1;
    }
}
