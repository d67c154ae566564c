namespace FenvaTo.Generic
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base class for bindable properties and collection objects.
    /// </summary>
    public class NotifyBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property is changed.
        /// See OnPropertyChanged method for an example of how to raise this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the PropertyChanged event that notifies subscribers that a property has been updated.
        /// </summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            // Behaves exactly like OnPropertyChanged but can be overridden.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return;
        }

        /// <summary>
        /// Sets the specified property to a new value.
        /// Automatically calls OnPropertyChanged.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">New value</param>
        /// <param name="member">Current value</param>
        /// <param name="propertyName">Name of property defaults to calling member name</param>
        /// <returns>Always true.</returns>
        public bool SetProperty<T>(T value, ref T member, [CallerMemberName] string propertyName = null)
        {
            // The event is raised even when the new value equals the old one, and the return value
            // is always true. CallerMemberName fills propertyName with the calling property's name
            // when it is omitted.
            member = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
