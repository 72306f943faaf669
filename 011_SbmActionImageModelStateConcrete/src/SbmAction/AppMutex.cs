using System;
using System.Threading;

namespace SbmAction
{
    /// <summary>
    /// 処理中のインスタンスを1つにするためのミューテックス (モデルごと)
    /// </summary>
    public class AppMutex : IDisposable
    {
        private Mutex _mutex;
        private bool _hasHandle;

        public AppMutex(string name)
        {
            _mutex = new Mutex(false, name);
        }

        /// <summary>
        /// True when this instance now owns the mutex; false while another one holds it.
        /// </summary>
        public bool GetHandle()
        {
            try
            {
                _hasHandle = _mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                _hasHandle = true;
            }

            return _hasHandle;
        }

        public void Dispose()
        {
            if (_mutex == null)
            {
                return;
            }

            if (_hasHandle)
            {
                _mutex.ReleaseMutex();
            }

            _mutex.Dispose();
            _mutex = null;
        }
    }
}
