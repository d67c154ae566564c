/*
 * Abstract base for a parameter linked to a Grasshopper component inside an owning HDGHDocument.
 * It keeps the component's Guid along with a name, group and order, and uses that Guid both to
 * find the component again and as its identity for equality and hashing. Subclasses override
 * ParamType and UpdateInternalData, and all instances share one static DataChanged handler.
 */
using Grasshopper.Kernel;
using FenvaTo.Generic;
using FenvaTo.Interface;
using System;
using System.Collections.Generic;

namespace FenvaTo.Core.Base
{
    public abstract class HDParamBase : NotifyBase
    {
        public HDGHDocument Owner { get; set; }
        /// <summary>
        /// Reads through Owner on every access, so it follows any later reassignment of Owner.
        /// </summary>
        public GH_Document GHDoc => Owner.GHDoc;
        public virtual ParamType ParamType => ParamType.Input;

        public string Name { get; set; } = "";
        public HDGroupParam? Group { get; set; } = null;
        public int Order { get; set; } = 0;

        public Guid ComponentId { get; set; } = Guid.Empty;
        public string Catagory { get; set; } = "Generic";
        public System.Type? ComponentType { get; set; } = null;

        public HDParamBase(HDGHDocument owner)
        {
            Owner = owner;
        }

        public static EventHandler<EventArgs>? DataChanged { get; set; }
        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void UpdateInternalData(List<object> data) { }


        /// <summary>
        /// Expires the linked component's solution and preview so the new value is recalculated and
        /// redrawn; an unknown ComponentId, or one whose component was deleted, expires nothing.
        /// </summary>
        public void ValidateComponent()
        {
            var component = Owner.GHDoc.FindObject(ComponentId, true);
            component?.ExpireSolution(true);
            component?.ExpirePreview(true);
        }

        public override int GetHashCode()
        {
            return ComponentId.GetHashCode();
        }

        /// <summary>
        /// Equality depends only on ComponentId, so Name, Group and Order are ignored, and any two
        /// params left at Guid.Empty are equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is HDParamBase g)
            {
                return ComponentId == g.ComponentId;
            }
            return false;
        }
    }
}
