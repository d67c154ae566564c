/*
 * Gives bindable objects change notification: SetProperty writes the new value into the caller's
 * backing field, then raises PropertyChanged through the overridable OnPropertyChanged.
 */
namespace JALRINIX.UI.Base
{
    public class NotifyBase : System.ComponentModel.INotifyPropertyChanged
    {
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = null;
        public NotifyBase()
        {
            
        }
        /// <summary>
        /// Assigns and notifies even when the value is unchanged, and returns true in every case.
        /// </summary>
        public bool SetProperty<T>(T value, ref T member, string propertyName = "")
        {
            member = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
