/*
 * Holds a selected GH_Gradient in Data, which notifies on each set, and a Gradients list that
 * starts empty. HDGH_GradientComparer can compare these gradients by their grips. The constructor
 * sets Index to 0.
 */
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using System.Collections.Generic;

namespace FenvaTo.Component;

public class HDGradientParam : HDParamBase
{
    public GH_Gradient Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The field initializer takes the first entry of GradientPresets and skips the setter, so no
    /// PropertyChanged fires during construction.
    /// </summary>
    private GH_Gradient data = GH_GradientControl.GradientPresets[0];

    public List<GH_Gradient> Gradients { get; set; } = new List<GH_Gradient>();

    public HDGradientParam(GH_Document owner) : base(owner)
    {
        Index = 0;
    }
}
