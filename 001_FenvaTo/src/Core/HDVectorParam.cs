/*
 * Holds a vector input that starts as the world X axis. Each write raises DataChanged, and RawVal
 * gives the vector back without parsing.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using FenvaTo.DataSource;
using FenvaTo.Generic;
using Rhino.Geometry;
using System;
using FenvaTo.Core.Base;
using FenvaTo.Interface;

namespace FenvaTo.Core
{
    public class HDVectorParam : HDParamBase, IGHInputParam
    {
        public override ParamType ParamType => ParamType.Input;
        private object data = Rhino.Geometry.Vector3d.XAxis;

        public object Data 
        {
            get
            {
                return data;
            }

            set
            {
                this.SetProperty( value, ref data);
                HDParamBase.DataChanged?.Invoke(this,EventArgs.Empty);
            }
        }
        public Vector3d RawVal
        {
            get
            {
                // Matches only a boxed Vector3d. Any other type, such as a Point3d or text, gives
                // Vector3d.Zero.
                if (Data is Vector3d v)
                {
                    return v;
                }
                // Zero is also a valid vector, so callers cannot use it to tell unset data from
                // real data.
                return Vector3d.Zero;
            }
        }

        public HDVectorParam(HDGHDocument owner) : base(owner)
        {
        }
    }
}
