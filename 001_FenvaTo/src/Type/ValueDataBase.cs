using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenvaTo.Type;

/// <summary>
/// Minimal notifying base carrying only a Name, with no document or component link. Name is a plain
/// auto-property, so changing it raises no PropertyChanged. The parameterless constructor leaves
/// Name empty.
/// </summary>
public class ValueDataBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(
        [CallerMemberName] string propertyName = null
    )
    {
        PropertyChanged?.Invoke(
            this,
            new PropertyChangedEventArgs(propertyName)
        );
    }

    public string Name { get; set; } = "";

    public ValueDataBase()
    {

    }

    public ValueDataBase(string name)
    {
        Name = name;
    }
}
