/*
 * Converts between a Grasshopper GH_Gradient and a WPF LinearGradientBrush so a gradient can be
 * bound in XAML. Convert turns each grip into a gradient stop placed at the grip's parameter, and
 * ConvertBack builds a new gradient with one grip per stop. Input of the wrong type yields null in
 * both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Grasshopper.GUI.Gradient;

using WMC=System.Windows.Media;
using DC=System.Drawing;

namespace XPanel.Convertor
{
    public class GH_GradientConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var gh_gradient = value as GH_Gradient;
            if(gh_gradient == null)
            {
                return null;
            }
            var stops=new WMC.GradientStopCollection();
            for(int i = 0; i<gh_gradient.GripCount; i++)
            {
                var grip=gh_gradient.get_Grip(i);
                double offset=grip.Parameter;
                // Only the grip's left colour is carried over, so a grip whose left and right
                // colours differ becomes a single stop in its left colour.
                var drawingColor=grip.ColourLeft;
                var wmcColor=WMC.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
                var gradientStop=new WMC.GradientStop(wmcColor, offset);
                stops.Add(gradientStop);
            }
            var brush=new WMC.LinearGradientBrush(stops);
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var linearGradientBrush=value as WMC.LinearGradientBrush;
            if(linearGradientBrush == null)
            {
                return null;
            }
            var GhGradient=new GH_Gradient();
            // Grips are added in stop order, and each offset becomes the grip parameter: a stop at
            // 0.5 in opaque red becomes a grip at 0.5 with ARGB 255,255,0,0.
            for(int i = 0; i<linearGradientBrush.GradientStops.Count; i++)
            {
                var gradientStop=linearGradientBrush.GradientStops[i];
                var offset=gradientStop.Offset;
                var wmcColor=gradientStop.Color;
                var drawingColor=DC.Color.FromArgb(wmcColor.A, wmcColor.R, wmcColor.G, wmcColor.B);
                var grip=new GH_Grip(offset, drawingColor);
                GhGradient.AddGrip(grip);
            }
            return GhGradient;
        }
    }

}
