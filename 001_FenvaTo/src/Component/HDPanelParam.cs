/*
 * Holds a string Data that starts empty and notifies on each set. The constructor sets Index to
 * 1000.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDPanelParam : HDParamBase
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

    public HDPanelParam(GH_Document owner) : base(owner)
    {
        Index = 1000;
    }
}
