/*
 * Compares GH_Gradient objects by content rather than by reference. Two gradients match when they
 * have the same grip count and each grip at the same index has an equal parameter, left colour and
 * right colour. GetHashCode XORs the per-grip hashes with the grip count, so equal gradients get
 * equal hashes and the comparer fits hash-based collections.
 */
using Grasshopper.GUI.Gradient;
using System.Collections.Generic;

namespace FenvaTo.Generic
{
    public class HDGH_GradientComparer : IEqualityComparer<GH_Gradient>
    {
        public bool Equals(GH_Gradient GradientA, GH_Gradient GradientB)
        {
            // Both arguments must be non-null, unlike GetHashCode, which accepts null. Grips are
            // matched index by index, so the same grips stored in another order count as
            // different.
            var equalLength = GradientA.GripCount == GradientB.GripCount;
            var isEqualGrip = true;

            // 数量不同时，无需判断接下来比较
            if (!equalLength)
                return false;

            // The loop runs to the end even after a mismatch. The result is the same, since
            // isEqualGrip is never reset to true.
            for (var i = 0; i < GradientA.GripCount; i++)
            {
                var current = GradientA[i];
                var value = GradientB[i];

                var isEqualColor = (current.ColourRight == value.ColourRight &&
                    current.ColourLeft == value.ColourLeft);

                if (current.Parameter != value.Parameter || !isEqualColor)
                    isEqualGrip = false;
            }
            return equalLength && isEqualGrip;
        }

        /// <summary>
        /// XOR ignores the order of its parts, so a grip with its left and right colours swapped
        /// hashes the same. Equals still tells such grips apart.
        /// </summary>
        private int GetGripHashCode(GH_Grip grip)
        {
            return grip.ColourLeft.GetHashCode() ^
                grip.ColourRight.GetHashCode() ^
                grip.Parameter.GetHashCode();
        }

        public int GetHashCode(GH_Gradient obj)
        {
            // A null gradient hashes to 0.
            if (obj == null)
                return 0;

            var hashCode = 0;

            // 累加每个 grap 颜色和位置的哈希码
            for (var i = 0; i < obj.GripCount; i++)
                hashCode = GetGripHashCode(obj[i]) ^ hashCode;

            return hashCode ^ obj.GripCount.GetHashCode();
        }
    }
}
