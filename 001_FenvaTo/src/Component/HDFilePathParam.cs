/*
 * Holds a string Data that starts empty and notifies on each set. The constructor leaves Index at
 * the base default of 0.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDFilePathParam : HDParamBase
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

    public HDFilePathParam(GH_Document owner) : base(owner)
    { }
}
