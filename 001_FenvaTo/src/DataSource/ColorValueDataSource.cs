/*
 * Supplies one shared list of preset colours. On any read where the collection is empty, it first
 * fills it with nine colours: eight named ones and an RGB 244,244,244 grey.
 */
using System.Collections.ObjectModel;
using System.Drawing;
namespace FenvaTo.DataSource
{
    public class ColorValueDataSource
    {
        private static readonly ObservableCollection<Color> dataSource = new ObservableCollection<Color>();
        public static ObservableCollection<Color> DataSource
        {
            get
            {
                // Refilling happens whenever the list is empty, so a caller that clears it gets
                // the defaults back on the next read. Any other changes persist for every user.
                if (dataSource.Count == 0)
                {
                    dataSource.Add(Color.Black);
                    dataSource.Add(Color.White);
                    dataSource.Add(Color.Red);
                    dataSource.Add(Color.Yellow);
                    dataSource.Add(Color.Green);
                    dataSource.Add(Color.Cyan);
                    dataSource.Add(Color.Blue);
                    dataSource.Add(Color.Magenta);
                    dataSource.Add(Color.FromArgb(244, 244, 244));
                }
                return dataSource;
            }
        }
    }



}
