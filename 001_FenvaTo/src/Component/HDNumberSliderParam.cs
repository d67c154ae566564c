/*
 * Holds a double Data with slider settings: MinNumber 0, MaxNumber 10 and TickFrequency 1. Only
 * Data raises PropertyChanged. Nothing here keeps Data within MinNumber to MaxNumber. Index is 6.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace FenvaTo.Component;

public class HDNumberSliderParam : HDParamBase
{
    private double data = 0;

    public double Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged(nameof(Data));
        }
    }

    public double MinNumber { get; set; } = 0;

    public double MaxNumber { get; set; } = 10;

    public double TickFrequency { get; set; } = 1;
    public HDNumberSliderParam(GH_Document owner) : base(owner)
    {
        Index = 6;
    }
}
