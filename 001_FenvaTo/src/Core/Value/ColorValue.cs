/*
 * Named color with change notification, where two values are equal only when both the name and the
 * color match.
 */
using FenvaTo.Generic;

namespace FenvaTo.Core.Value
{
    public class ColorValue : NotifyBase
    {
        private System.Drawing.Color color = System.Drawing.Color.Black;
        public System.Drawing.Color Color
        {
            get => color;
            set => SetProperty(value, ref color);
        }
        /// <summary>
        /// Each of these static properties returns a new instance on every read, so changing a
        /// returned object never affects later reads.
        /// </summary>
        public static ColorValue Default => new ColorValue(System.Drawing.Color.Black, "Black");
        public static ColorValue Black => new ColorValue(System.Drawing.Color.Black, "Black");
        /// <summary>
        /// Varies and Other share White and differ only by name, so they are not equal to each
        /// other.
        /// </summary>
        public static ColorValue Varies => new ColorValue(System.Drawing.Color.White, "Varies");
        public static ColorValue Other => new ColorValue(System.Drawing.Color.White, "Other");

        public string Name { get; set; } = "";


        public ColorValue() { }
        public ColorValue(System.Drawing.Color color, string name)
        {
            this.Color = color;
            this.Name = name;
        }

        public override int GetHashCode()
        {
            // The XOR of the two hashes is consistent with Equals, which requires both fields to
            // match.
            return Name.GetHashCode() ^ Color.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            if (obj is ColorValue g)
            {
                return this.Color == g.Color && this.Name == g.Name;
            }
            return false;
        }

        public override string ToString()
        {
            // For Black this produces "Black(Color [Black])".
            return $"{Name}({Color.ToString()})";
        }
    }
}
