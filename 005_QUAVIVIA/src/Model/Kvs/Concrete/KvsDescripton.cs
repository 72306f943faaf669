/*
 * Answers the description key with the plug-in's tip text from the multilingual resources, wrapped
 * in a one-element list.
 */
using QUAVIVIA.Common;
using EvdaRel.Multilingual;

namespace QUAVIVIA.Model.Kvs.Concrete
{
    /// <summary>
    /// プラグインの説明を返却する
    /// </summary>
    class KvsDescripton : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return (key == PluginRequestKey.PLUGINKEY_DESCRIPTION);
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public object GetValue(object obj)
        {
            return ObjectListConverter.ToList(Resources.UID_PLUGIN_TIPS_SCANTODPH);
        }
    }
}
