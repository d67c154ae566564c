using System.Windows;

namespace JALRINIX.Example
{
    public partial class App : Application { }
}
