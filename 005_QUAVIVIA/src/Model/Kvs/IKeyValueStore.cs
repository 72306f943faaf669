/*
 * Contract for one request handler: IsSupportedKey selects the handler by key, and GetValue turns
 * the request payload into its answer.
 */
using QUAVIVIA.View;
using EvdaRel.Common.Log.Entity;
using EvdaRel.Model.Io;
using SbmPlugin.Model.Plugin;

namespace QUAVIVIA.Model.Kvs
{
    interface IKeyValueStore
    {
        bool IsSupportedKey(string key);
        object GetValue(object obj);
    }
}
