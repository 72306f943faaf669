using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRIVANIA.Entity
{
    /// <summary>
    /// Base of the bindable entities: SetProperty stores a new value and raises PropertyChanged.
    /// </summary>
    public class PropertyChangeBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
