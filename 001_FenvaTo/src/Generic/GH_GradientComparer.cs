/*
 * Decides whether two Grasshopper gradients are the same by their grip count and, grip by grip in
 * index order, each grip's parameter and its left and right colours. The hash code is built from
 * the same three grip values, so gradients this comparer calls equal get equal hashes, which lets
 * it drive LINQ Distinct and other hashed lookups.
 */
using Grasshopper.GUI.Gradient;
using System.Collections.Generic;

namespace FenvaTo.Generic
{
    /// <summary> 
    /// Compares gradients by their grip count, grip parameters and grip colours.
    /// </summary>
    public class GH_GradientComparer : IEqualityComparer<GH_Gradient>
    {
        public bool Equals(GH_Gradient GradientA, GH_Gradient GradientB)
        {
            // Returns false when either gradient is null, including when both are.
            if (GradientA is null || GradientB is null) return false;

            bool GripCountEqual = GradientA.GripCount == GradientB.GripCount;
            bool GripEqual = true;
            if (!GripCountEqual)
            {
                // 朴素优化：如果颜色段数都不一样，直接返回false，否则会减慢额定渐变条查找。
                return false;
            }
            // Grips are compared pairwise by index, so the same grips stored in a different order
            // count as different gradients.
            for (int i = 0; i < GradientA.GripCount; i++)
            {
                GH_Grip gripA = GradientA[i];
                GH_Grip gripB = GradientB[i];

                bool ColorEqual = gripA.ColourRight == gripB.ColourRight &&
                                  gripA.ColourLeft == gripB.ColourLeft;
                if (gripA.Parameter != gripB.Parameter ||
                    !ColorEqual)
                {
                    GripEqual = false;
                    break;
                }
            }
            return GripCountEqual && GripEqual;
        }

        private int GetGripHashCode(GH_Grip grip)
        {
            return grip.ColourLeft.GetHashCode() ^ grip.ColourRight.GetHashCode() ^ grip.Parameter.GetHashCode();
        }

        public int GetHashCode(GH_Gradient obj)
        {
            if (obj is null)
            {
                return 0;
            }

            int gripsHashCode = 0;
            // XOR makes the result independent of grip order, which is coarser than Equals but
            // never contradicts it.
            for (int i = 0; i < obj.GripCount; i++)
            {
                gripsHashCode = GetGripHashCode(obj[i]) ^ gripsHashCode;
            }

            // The grip count is mixed in last, so gradients with the same grip hashes but
            // different counts still hash apart.
            return gripsHashCode ^ obj.GripCount.GetHashCode();
        }
    }
}
