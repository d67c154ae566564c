/*
 * Supplies the page-size choices for lists: LargeItems runs from 10 to 1000 and SmallItems from 5
 * to 100. Each getter builds a new collection on every read, so a change made to one returned
 * collection never shows up in a later read.
 */
using System.Collections.ObjectModel;

namespace XPanel.DataSource
{
    public class HDPageSizeDataSource
    {

        public static ObservableCollection<int> LargeItems
        {
            get
            {
                var list = new ObservableCollection<int>();

                list.Add(10);
                list.Add(20);
                list.Add(50);
                list.Add(100);
                list.Add(200);
                list.Add(500);
                list.Add(1000);

                return list;
            }
        }
        public static ObservableCollection<int> SmallItems
        {
            get
            {
                var list = new ObservableCollection<int>();

                list.Add(5);
                list.Add(10);
                list.Add(20);
                list.Add(50);
                list.Add(100);

                return list;
            }
        }
    }
}
