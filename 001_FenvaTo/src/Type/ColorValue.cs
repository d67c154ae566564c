/*
 * Pairs a System.Drawing color with a display name and raises change notification through
 * NotifyBase when Color is set. Equality and the hash code both use name and color together. Two
 * instances with the same color but different names, such as Varies and Other, are therefore
 * unequal. The static instances are shared objects whose properties can be changed.
 */
using FenvaTo.Generic;
using System;
using System.Drawing;

namespace FenvaTo.Type
{
    public class ColorValue : NotifyBase
    {
        public static ColorValue Default = new ColorValue(Color.Black, "Black");
        public static ColorValue Black = new ColorValue(Color.Black, "Black");
        public static ColorValue Varies = new ColorValue(Color.White, "Varies");
        public static ColorValue Other = new ColorValue(Color.White, "Other");

        public Color Color { get => color; set => SetProperty(value, ref color, nameof(Color)); }
        /// <summary>
        /// Setting Name raises no change notification, unlike Color.
        /// </summary>
        public string Name { get; set; } = "";

        private Color color = Color.Black;
        public ColorValue()
        {
        }

        public ColorValue(Color color, string name)
        {
            Color = color;
            Name = name;
        }


        /// <summary>
        /// The hash code XORs the name's and the color's hashes, matching the two fields that
        /// Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Name.GetHashCode() ^ this.Color.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var temp = obj as ColorValue;
            if (temp == null)
                return false;

            return this.Color == temp.Color && this.Name == temp.Name;
        }
        public override string ToString()
        {
            return this.Name + "(" + this.Color.ToString() + ")";
        }
    }
}
