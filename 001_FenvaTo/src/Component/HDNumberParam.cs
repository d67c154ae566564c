/*
 * Holds a double Data that starts at 0 and notifies on each set. The constructor sets Index to 4.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDNumberParam : HDParamBase
{
    private double data = 0;

    public double Data
    {
        get => data;
        set
        {
            data = value;
            // Passing nameof(Data) explicitly gives the same name that CallerMemberName would
            // supply.
            OnPropertyChanged(nameof(Data));
        }
    }

    public HDNumberParam(GH_Document owner) : base(owner)
    {
        Index = 4;
    }
}
