/*
 * Code-behind for the example window, which builds the XAML content and then sets a view model
 * with fixed sample values for binding. That view model applies the blue theme when it is built.
 * Its theme command casts its parameter to ThemeType, so it needs a ThemeType value.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using JALRINIX.UI.Base;
using JALRINIX.UI.Generic;

namespace JALRINIX.Example
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new ExampleViewModel();
        }
    }

    public class ExampleViewModel : NotifyBase
    {
        readonly ThemeManager themes = new ThemeManager();

        public ExampleViewModel()
        {
            ThemeCommand = new RelayCommand(p => themes.ApplyTheme((ThemeType)p));
            themes.ApplyTheme(ThemeType.Blue);
        }

        public int Count { get; set; } = 3;
        public string Number { get; set; } = "1.5";
        public List<string> Items { get; } = new List<string> { "First", "Second", "Third" };
        public ICommand ThemeCommand { get; }
    }
}
