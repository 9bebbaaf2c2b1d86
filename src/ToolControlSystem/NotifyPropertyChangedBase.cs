/*
 * Base for classes that notify bindings: subclasses call OnPropertyChanged with a property name,
 * and nothing happens when nobody subscribes.
 */
using System.ComponentModel;

namespace ToolControlSystem
{
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
