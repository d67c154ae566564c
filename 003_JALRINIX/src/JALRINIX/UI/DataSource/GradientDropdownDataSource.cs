/*
 * Keeps one shared list of eight gradient brushes for a dropdown and converts between a brush and
 * its position in that list. The DataSource getter fills the list on its first read. IndexOf finds
 * a brush by Name, and Get finds one by position. Both methods read DataSource before they touch
 * the backing field, so the list is filled by then. An index outside the list falls back to the
 * first entry rather than throwing.
 */
using System.Collections.Generic;

namespace JALRINIX.UI.DataSource
{
    public class GradientDropdownDataSource
    {
        /// <summary>
        /// One list shared by all callers and all instances. It gets its contents only through the
        /// DataSource getter.
        /// </summary>
        private static readonly List<HDLinearGradientBrush> dataSource = new List<HDLinearGradientBrush>();
        public static List<HDLinearGradientBrush> DataSource 
        {
            get 
            {
                // The list fills on first read only; IndexOf and Get read it through this
                // property, so they see it filled.
                if (dataSource.Count == 0)
                {
                    HDLinearGradientBrush item1 = HDLinearGradientBrush.GrayScaleGradientBrush;
                    HDLinearGradientBrush item2 = HDLinearGradientBrush.DEMGradientBrush;
                    HDLinearGradientBrush item3 = HDLinearGradientBrush.RedGradientBrush;
                    HDLinearGradientBrush item4 = HDLinearGradientBrush.GreenRedGradientBrush;
                    HDLinearGradientBrush item5 = HDLinearGradientBrush.GreenGradientBrush;
                    HDLinearGradientBrush item6 = HDLinearGradientBrush.TerrainGradientBrush;
                    HDLinearGradientBrush item7 = HDLinearGradientBrush.GomplexGradientBrush;
                    HDLinearGradientBrush item8 = HDLinearGradientBrush.WikiSchwarzwaldGradientBrush;                   
                    // The brushes are added in a different order from the variables above. The
                    // positions are 0 gray scale, 1 DEM, 2 red, 3 terrain, 4 green, 5 green-red, 6
                    // WikiSchwarzwald and 7 Gomplex. IndexOf and Get use these positions.
                    dataSource.Add(item1);
                    dataSource.Add(item2);
                    dataSource.Add(item3);
                    dataSource.Add(item6);
                    dataSource.Add(item5);
                    dataSource.Add(item4);
                    dataSource.Add(item8);
                    dataSource.Add(item7);
                    return dataSource;
                }
                else
                {
                    return dataSource;
                }
            }
        }
        public static int IndexOf(HDLinearGradientBrush _HDLinearGradientBrush) 
        {
            for (int i = 0; i< DataSource.Count; i++)
            {
                // Matches by Name, not by reference, so a separate brush instance with the same
                // name still finds its entry. For example, a brush named like the terrain brush
                // returns 3.
                if (_HDLinearGradientBrush.Name == dataSource[i].Name)
                {
                    return i;
                }
            }
            // No entry has a matching name.
            return -1;
        }
        public static HDLinearGradientBrush Get(int _Index) 
        {
            if (DataSource.Count == 0)
            {
                return null;
            }
            else
            {
                try
                {
                    // An index outside the list, such as -1 or 8, makes the indexer throw. The
                    // catch below turns that into entry 0.
                    return dataSource[_Index];
                }
                catch
                {
                    return dataSource[0];
                }            
            }
        }
    }
}
