/*
 * Lets the user pick a Grasshopper file from the remote library. On Loaded, it creates a
 * GHLibraryDialogViewModel at Background dispatcher priority and sets it as DataContext, and that
 * constructor starts the first page fetch. The OK button, or a double-click on a row, sets
 * DialogResult to true, which closes the window. The caller then reads SelectedItem.
 */
using System.Windows;
using System.Windows.Input;
using XPanel.Web.Data;
using XPanel.ViewModel;

namespace XPanel.View
{
    /// <summary>
    /// GHLibraryDialog.xaml 的交互逻辑
    /// </summary>
    public partial class GHLibraryDialog : Window
    {
        public GHLibraryDialog()
        {
            InitializeComponent();

            Loaded += GHLibraryDialog_Initialized;
        }

        /// <summary>
        /// 选中的Grasshopper文件
        /// </summary>
        public GrasshopperItem SelectedItem
        {
            get
            {
                if (GrasshopperListView.SelectedItem!=null)
                {
                    return GrasshopperListView.SelectedItem as GrasshopperItem;
                }
                return null;
            }
        }

        private void GHLibraryDialog_Initialized(object sender, System.EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                var ViewModel = new GHLibraryDialogViewModel();
                DataContext = ViewModel;
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void GrasshopperListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // OriginalSource is the innermost element that was clicked, and it inherits the row's
            // DataContext. Only clicks on a GrasshopperItem row confirm the dialog. Clicks on
            // empty space or a scrollbar do not.
            var item = e.OriginalSource as FrameworkElement;
            if (item != null)
            {
                if (item.DataContext is XPanel.Web.Data.GrasshopperItem)
                    this.DialogResult = true;
            }
        }
    }
}
