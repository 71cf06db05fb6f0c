/*
 * Base class that raises PropertyChanged through Notify. The null-conditional call does nothing
 * while no handler is subscribed. Dispose is an empty virtual hook.
 */
using System.ComponentModel;

namespace ManagedInterfaces
{
    public class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void Dispose()
        {
        }
    }
}
