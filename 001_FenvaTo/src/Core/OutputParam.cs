/*
 * Represents an output of a Grasshopper component, identified by ComponentId. It stores the result
 * data and group and display flags. Turning IsDisplay on or off shows or hides that component's
 * preview in Rhino, checks the component, and redraws the active Rhino document's views.
 */
using Rhino;
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using FenvaTo.Core.Base;
using FenvaTo.Generic;
using Point = Rhino.Geometry.Point;
using Brep = Rhino.Geometry.Brep;

namespace FenvaTo.Core
{
    public class OutputParam : HDParamBase
    {
        public override ParamType ParamType => ParamType.Output;
        private object data = "";
        private bool isGroup = false;
        private bool isDisplay = true;

        public object Data
        {
            get { return data; }

            set
            {
                // Unlike the input parameters, writing Data here raises no DataChanged event.
                this.SetProperty(value, ref data);
            }
        }

        public bool IsGroup
        {
            get { return isGroup; }

            set
            {
                this.SetProperty(value, ref isGroup);
            }
        }

        public bool IsDisplay
        {
            get { return isDisplay; }

            set
            {
                this.SetProperty(value, ref isDisplay);


                // Applies the new flag to the component preview first, then calls
                // ValidateComponent, and only then redraws, so the views show the final state.
                DisplayGeometry(IsDisplay);
                ValidateComponent();



                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }


        public OutputParam(HDGHDocument owner) : base(owner)
        {
        }

        /// <summary>
        /// Chains to the owner constructor and then fills in the identity of the component that
        /// DisplayGeometry will look up.
        /// </summary>
        public OutputParam(Guid componentId, System.Type componentType, HDGHDocument owner) : this(owner)
        {
            ComponentId = componentId;
            ComponentType = componentType;
        }
        private void DisplayGeometry(bool isPreview)
        {
            // Searches only the top-level objects of the owner's Grasshopper document. If the id
            // is missing or the object has no preview, nothing changes.
            var previewDoc = Owner.GHDoc.FindObject(ComponentId, true) as IGH_PreviewObject;

            if (previewDoc != null)
            {
                previewDoc.Hidden = !isPreview;
            }

        }
    }
}
