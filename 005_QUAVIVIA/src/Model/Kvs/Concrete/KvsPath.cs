/*
 * Handles the Path key and always answers with a boxed true, ignoring the request payload.
 */
using EvdaRel.Common.Log.Entity;
using EvdaRel.Model.Io;

namespace QUAVIVIA.Model.Kvs.Concrete
{
    class KvsPath : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_PATH;
        }

        public object GetValue(object obj)
        {
            return true;
        }
        

    }
}
