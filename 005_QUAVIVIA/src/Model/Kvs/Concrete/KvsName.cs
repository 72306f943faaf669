/*
 * Handles the Name key by returning the UID_DEFAULTSCAN_SAVEOPTION resource string wrapped by
 * ObjectListConverter.ToList; the request payload is ignored.
 */
using QUAVIVIA.Common;
using EvdaRel.Multilingual;
using System.Linq;

namespace QUAVIVIA.Model.Kvs.Concrete
{
    /// <summary>
    /// プラグイン名を返却する
    /// </summary>
    class KvsName : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return (key == PluginRequestKey.PLUGINKEY_NAME);
        }

        public object GetValue(object obj)
        {
            return ObjectListConverter.ToList(Resources.UID_DEFAULTSCAN_SAVEOPTION);
        }
       
    }
}
