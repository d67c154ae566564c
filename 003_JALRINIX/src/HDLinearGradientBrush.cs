/*
 * Pairs a display name with a LinearGradientBrush built from evenly spaced colour stops, and
 * offers fixed presets of named colours. ToString returns the name, so a list that shows these
 * objects as text shows their names.
 */
using System.Linq;
using System.Windows.Media;

/// <summary>
/// A named horizontal colour gradient, offered by the gradient drop-downs. Each preset spreads its
/// colours evenly from left to right.
/// </summary>
public class HDLinearGradientBrush
{
    public HDLinearGradientBrush(string name, params Color[] colors)
    {
        Name = name;
        // Stop i gets offset i/(n-1), so the first colour sits at 0 and the last at 1; four
        // colours give offsets 0, 1/3, 2/3 and 1. A single colour is placed at 0, which avoids
        // dividing by zero, and no colours give an empty stop collection.
        Brush = new LinearGradientBrush(new GradientStopCollection(
            colors.Select((c, i) => new GradientStop(c, colors.Length == 1 ? 0 : (double)i / (colors.Length - 1)))));
    }

    public string Name { get; }
    public LinearGradientBrush Brush { get; }

    /// <summary>
    /// Each preset property builds a new instance, with a new brush, on every read. Two reads are
    /// therefore different objects, and changing one brush does not change the other.
    /// </summary>
    public static HDLinearGradientBrush GrayScaleGradientBrush => new HDLinearGradientBrush("GrayScale", Colors.Black, Colors.White);
    public static HDLinearGradientBrush DEMGradientBrush => new HDLinearGradientBrush("DEM", Colors.DarkGreen, Colors.Yellow, Colors.SaddleBrown, Colors.White);
    public static HDLinearGradientBrush RedGradientBrush => new HDLinearGradientBrush("Red", Colors.White, Colors.Red);
    public static HDLinearGradientBrush GreenRedGradientBrush => new HDLinearGradientBrush("GreenRed", Colors.Green, Colors.Yellow, Colors.Red);
    public static HDLinearGradientBrush GreenGradientBrush => new HDLinearGradientBrush("Green", Colors.White, Colors.Green);
    public static HDLinearGradientBrush TerrainGradientBrush => new HDLinearGradientBrush("Terrain", Colors.Blue, Colors.Green, Colors.Yellow, Colors.Brown, Colors.White);
    public static HDLinearGradientBrush GomplexGradientBrush => new HDLinearGradientBrush("Gomplex", Colors.Navy, Colors.Purple, Colors.Orange, Colors.LightYellow);
    public static HDLinearGradientBrush WikiSchwarzwaldGradientBrush => new HDLinearGradientBrush("WikiSchwarzwald", Colors.DarkOliveGreen, Colors.ForestGreen, Colors.Goldenrod, Colors.Sienna, Colors.WhiteSmoke);

    public override string ToString() => Name;
}
