/*
 * Holds the selected ColorValue in Data, starting at ColorValue.Default and notifying on each set.
 * It also holds a Colors list that starts empty. Nothing links Colors to Data, and the constructor
 * sets Index to 2.
 */
using FenvaTo.Type;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Collections.Generic;

namespace FenvaTo.Component;

public class HDColorParam : HDParamBase
{
    public ColorValue Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }
    private ColorValue data = ColorValue.Default;


    public List<ColorValue> Colors { get; set; } = new List<ColorValue>();

    public HDColorParam(GH_Document owner) : base(owner)
    {
        Index = 2;
    }
}
