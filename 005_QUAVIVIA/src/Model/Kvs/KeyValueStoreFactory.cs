/*
 * Routes a key to the first store in a fixed list whose IsSupportedKey accepts it, or returns null
 * when none does.
 */
using QUAVIVIA.Model.Kvs.Concrete;
using System.Collections.Generic;
using System.Linq;

namespace QUAVIVIA.Model.Kvs
{
    class KeyValueStoreFactory
    {
        public static IKeyValueStore Create(string key)
        {
            return _kvsList.Where(kvs => kvs.IsSupportedKey(key)).FirstOrDefault();
        }

        /// <summary>
        /// Created once, so every request reuses the same six store instances.
        /// </summary>
        private static List<IKeyValueStore> _kvsList = new List<IKeyValueStore>()
                {
                    new KvsName(),
                    new KvsDescripton(),
                    new KvsView(),
                    new KvsIsSupported(),
                    new KvsBase(),
                    new KvsPath()
                };

    }

}
