/*
 * Base for view objects that report changes through INotifyPropertyChanged. Each helper changes a
 * stored value or list, raises PropertyChanged through OnPropertyChanged, and returns whether it
 * did so.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TELRORIX.Entity
{
    public abstract class PropertyChangeBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Compares with object.Equals, so equal values, or both null, leave storage unchanged,
        /// raise nothing and return false; storing "A" over "B" assigns it, raises once and returns
        /// true.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, string propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }


        /// <summary>
        /// The list is changed in place with Add, and the ref parameter itself is never reassigned.
        /// </summary>
        protected bool AddProperty<T>(ref List<T> storage, T value, string propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;
            storage.Add(value);
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool InsertProperty<T>(ref List<T> storage, T value, int index, string propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;
            // index must lie from 0 to Count inclusive, or List.Insert throws
            // ArgumentOutOfRangeException.
            storage.Insert(index, value);
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool RemoveProperty<T>(ref List<T> storage, T value, string propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;
            // List.Remove takes out only the first matching item, and the event is raised even
            // when nothing matched.
            storage.Remove(value);
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName = null)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a call on null.
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
