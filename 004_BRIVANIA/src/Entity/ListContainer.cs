using System.Collections.Generic;


namespace BRIVANIA.Entity
{
    public class ListContainer : PropertyChangeBase
    {
        private List<Child> _children = new List<Child>();
        private readonly object _addLock = new object();
        public List<Child> children
        {
            get { return _children; }
            set { SetProperty(ref _children, value); }
        }

        public void Clear()
        {
            // Replaces the list instead of clearing it, so a list handed out earlier keeps its
            // items.
            SetProperty(ref _children, new List<Child>());
        }

        public void Add(Child temp)
        {
            // Locks a fixed object, so concurrent adds are serialized even though the list is
            // replaced. A copy is built and swapped in so that SetProperty sees a new reference
            // and raises change.
            lock (_addLock)
            {
                List<Child> newList = new List<Child>();
                if (_children != null)
                    newList.AddRange(_children);
                newList.Add(temp);
                SetProperty(ref _children, newList);
            }
        }


        public void Add(List<Child> temp)
        {
            lock (_addLock)
            {
                List<Child> newList = new List<Child>();
                if (_children != null)
                    newList.AddRange(_children);
                newList.AddRange(temp);
                SetProperty(ref _children, newList);
            }
        }
    }
}
