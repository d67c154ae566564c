// STAND-IN for the host's Grasshopper SDK: the parameter types a definition can hold.
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Integer : GH_PersistentParam<GH_Integer> { }
    public class Param_Number : GH_PersistentParam<GH_Number> { }
    public class Param_String : GH_PersistentParam<GH_String> { }
    public class Param_Boolean : GH_PersistentParam<GH_Boolean> { }
    public class Param_Time : GH_PersistentParam<GH_Time> { }
    public class Param_FilePath : GH_PersistentParam<GH_String> { }
    public class Param_Guid : GH_PersistentParam<GH_Guid> { }
    public class Param_Colour : GH_PersistentParam<GH_Colour> { }

    public class Param_Vector : GH_PersistentGeometryParam<GH_Vector> { }
    public class Param_Arc : GH_PersistentGeometryParam<GH_Arc> { }
    public class Param_Box : GH_PersistentGeometryParam<GH_Box> { }
    public class Param_Brep : GH_PersistentGeometryParam<GH_Brep> { }
    public class Param_Circle : GH_PersistentGeometryParam<GH_Circle> { }
    public class Param_Curve : GH_PersistentGeometryParam<GH_Curve> { }
    public class Param_Line : GH_PersistentGeometryParam<GH_Line> { }
    public class Param_Mesh : GH_PersistentGeometryParam<GH_Mesh> { }
    public class Param_Point : GH_PersistentGeometryParam<GH_Point> { }
    public class Param_Plane : GH_PersistentGeometryParam<GH_Plane> { }
    /// <summary>
    /// GH_Rectangle here holds a Curve, while Grasshopper's holds a Rectangle3d.
    /// </summary>
    public class Param_Rectangle : GH_PersistentGeometryParam<GH_Rectangle> { }
    public class Param_Surface : GH_PersistentGeometryParam<GH_Surface> { }
    /// <summary>
    /// GH_SubD here holds a Mesh, while Grasshopper's holds a SubD.
    /// </summary>
    public class Param_SubD : GH_PersistentGeometryParam<GH_SubD> { }
    public class Param_Geometry : GH_PersistentGeometryParam<IGH_GeometricGoo> { }
}
