/*
 * Declares a TreeView that carries a View property typed as ViewBase, and a user control whose
 * constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace JALRINIX.UI.Control
{
    public class TreeListView : TreeView
    {
        /// <summary>
        /// Registered without metadata, so the default is null and nothing runs when View changes;
        /// this class itself never reads it.
        /// </summary>
        public static readonly DependencyProperty ViewProperty =
          DependencyProperty.Register("View", typeof(ViewBase), typeof(TreeListView));
        public ViewBase View
        {
            get
            {
                return (ViewBase)GetValue(ViewProperty);
            }
            set
            {
                SetValue(ViewProperty, value);
            }
        }
    }
    /// <summary>
    /// ListTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class ListTreeView : UserControl
    {
        public ListTreeView()
        {
            InitializeComponent();
        }
    }
}
