/*
 * Keeps one shared, lazily filled list of eight predefined gradient brushes for a dropdown, with
 * lookup by name and by position. The list is filled only on the first read of DataSource. IndexOf
 * and Get read the static list directly, so before that first read they find nothing: IndexOf
 * returns -1 and Get returns null.
 */
using System.Collections.Generic;

namespace LANRELIX.DataSource {
    public class GradientDropdownDataSource {
        private static readonly List<HDLinearGradientBrush> _DataSource = new List<HDLinearGradientBrush>();

        public static List<HDLinearGradientBrush> DataSource {
            get {
                // An empty list means not yet filled. The order of the Add calls fixes each
                // brush's index, for example terrain at 3 and green-red at 5.
                if (_DataSource.Count == 0) {
                    HDLinearGradientBrush GrayScaleGradientBrush     = HDLinearGradientBrush.GrayScaleGradientBrush;
                    HDLinearGradientBrush DEMGradientBrush           = HDLinearGradientBrush.DEMGradientBrush;
                    HDLinearGradientBrush RedGradientBrush           = HDLinearGradientBrush.RedGradientBrush;
                    HDLinearGradientBrush GreenRedGradientBrush      = HDLinearGradientBrush.GreenRedGradientBrush;
                    HDLinearGradientBrush GreenGradientBrush         = HDLinearGradientBrush.GreenGradientBrush;
                    HDLinearGradientBrush TerrainGradientBrush       = HDLinearGradientBrush.TerrainGradientBrush;
                    HDLinearGradientBrush GomplexGradientBrush       = HDLinearGradientBrush.GomplexGradientBrush;
                    HDLinearGradientBrush WSchwarzwaldGradientBrush  = HDLinearGradientBrush.WikiSchwarzwaldGradientBrush;

                    _DataSource.Add(GrayScaleGradientBrush);
                    _DataSource.Add(DEMGradientBrush);
                    _DataSource.Add(RedGradientBrush);
                    _DataSource.Add(TerrainGradientBrush);
                    _DataSource.Add(GreenGradientBrush);
                    _DataSource.Add(GreenRedGradientBrush);
                    _DataSource.Add(WSchwarzwaldGradientBrush);
                    _DataSource.Add(GomplexGradientBrush);
                }
                return _DataSource;
            }
        }

        public static int IndexOf(HDLinearGradientBrush _HDLinearGradientBrush) {
            for (int i = 0; i < _DataSource.Count; i++) {
                // Brushes are matched by Name, not by reference, and the first match wins.
                if (_HDLinearGradientBrush.Name == _DataSource[i].Name) return i;
            }
            return -1;
        }

        public static HDLinearGradientBrush Get(int _Index) {
            if (_DataSource.Count == 0) return null;
            // An index out of range, such as -1 from IndexOf, falls back to entry 0, the
            // gray-scale brush.
            try {
                return _DataSource[_Index];
            } catch {
                return _DataSource[0];
            }
        }
    }
}
