using System;
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ListContainer
    /// </summary>
    public class ListContainer : TELRORIX.Entity.PropertyChangeBase
    {
        /// <summary>
        /// List children object
        /// </summary>
        private List<Child> _children = new List<Child>();

        /// <summary>
        /// Lock object shared by the Add methods
        /// </summary>
        private readonly object _addLock = new object();

        /// <summary>
        /// Geter, Setter children
        /// </summary>
        public List<Child> children
        {
            set { SetProperty(ref _children, value); }
            get { return _children; }
        }

        /// <summary>
        /// Func Clear
        /// </summary>
        public void Clear()
        {
            // Replaces the list instead of clearing it so bindings get a change notification.
            SetProperty(ref _children, new List<Child>());
        }

        /// <summary>
        /// Func Add
        /// </summary>
        /// <param name="temp"></param>
        public void Add(Child temp)
        {
            // A new list is built and swapped in rather than mutating the current one, so anyone
            // holding the old list keeps a stable snapshot and SetProperty sees a different
            // reference.
            var newList = new List<Child>();
            lock (_addLock)
            {
                // Guards against the children setter having stored null.
                if (_children != null)
                {
                    newList.AddRange(_children);
                }

                newList.Add(temp);
                SetProperty(ref _children, newList);
            }
        }

        /// <summary>
        /// Func Add
        /// </summary>
        /// <param name="temp"></param>
        public void Add(List<Child> temp)
        {
            // Same copy-then-swap as the single-item Add; passing a null list throws from
            // AddRange.
            var newList = new List<Child>();
            lock (_addLock)
            {
                if (_children != null)
                {
                    newList.AddRange(_children);
                }

                newList.AddRange(temp);
                SetProperty(ref _children, newList);
            }
        }
    }
}
