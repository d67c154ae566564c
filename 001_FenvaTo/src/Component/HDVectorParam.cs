/*
 * Holds a Vector3d Data that starts as the unit X axis (1,0,0) and notifies on each set. The
 * constructor sets Index to 21.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace FenvaTo.Component;

public class HDVectorParam : HDParamBase
{
    public Vector3d Data
    {
        get => data;
        set
        {
            data = value;
            OnPropertyChanged();
        }
    }
    private Vector3d data = Vector3d.XAxis;

    public HDVectorParam(GH_Document owner) : base(owner)
    {
        Index = 21;
    }
}
