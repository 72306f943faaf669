/*
 * MEF-exported IPlugin entry point that turns host calls into store lookups. All three public
 * methods log, reject a null request, and pass a key plus payload to GetValue. GetValue asks
 * KeyValueStoreFactory for a store and returns null when no store matches. GetXMLFromPlugin first
 * deserializes the request XML to get its key and extra elements, while the two object methods use
 * the request string itself as the key. On failure the XML and set methods rethrow as
 * ArgumentOutOfRangeException, while the get method returns null.
 */
using DLDPHIF;
using QUAVIVIA.Model.Kvs;
using QUAVIVIA.Model.Plugin.Data;
using EvdaRel.Common.Log;
using EvdaRel.Common.Log.Entity;
using EvdaRel.Model.Io;
using EvdaRel.Model.Io.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace QUAVIVIA.Model.Plugin
{
    [Export(typeof(IPlugin))]
    public class PluginData : IPlugin
    {
        #region -fields

        private static readonly string LOG_FILENAME = "Log_SbmSHPlugin";

        #endregion


        #region -static methods

        /// <summary>
        /// Runs before the first use of the type, so the file logger is in place before any entry
        /// point writes to Logger.
        /// </summary>
        static PluginData()
        {
            //BASEパスの設定
            Logger.Base = new FileLogger(LOG_FILENAME, AppDataPath.GetBasePath());
        }
        #endregion



        #region -public methods
        public string GetXMLFromPlugin(string request)
        {
            try
            {
                Logger.WriteInfo("PluginData.GetXmlFromPlugin: Start(request = {0})", request);
                if (request == null) throw new ArgumentNullException();
                //!< GetXMLからPluginRequestDataを取り出す。
                var serializer = new XmlStringSerializer<PluginRequestData>();
                var data = serializer.Deserialize(request);

                var obj = GetValue(data.Key, data.Value);

                // A null result from an unknown key passes through as null; a non-string result
                // throws here and is rethrown below.
                return (string)obj;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex,"PluginData.GetXmlFromPlugin: Exception");
                throw new ArgumentOutOfRangeException("", ex);
            }
            
        }

        /// <summary>
        /// プレビュー画面のプラグイン用、オブジェクト取得Api
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<object> GetObjectsFromPlugin(string request)
        {
            try
            {
                Logger.WriteInfo("PluginData.GetObjectFromPlugin: Start(key = {0})", request);
                if (request == null) throw new ArgumentNullException();
                object obj = GetValue(request, null);

                return (List<object>)obj;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex,"PluginData.GetObjectFromPlugin: Exeption");
                return null;
            }

 
        }
        /// <summary>
        /// プレビュー画面のプラグイン用、オブジェクトのセットAPI
        /// </summary>
        /// <param name="objectData"></param>
        /// <returns></returns>
        public bool SetObjectsToPlugin(string request, List<object> objectData)
        {
            try
            {
                Logger.WriteInfo("PluginData.SetObjectsFromPlugin: Start(key = {0})", request);
                if (request == null) throw new ArgumentNullException();
                object obj = GetValue(request, objectData);

                // Unboxing to bool throws when the store returns null, as it does for an unknown
                // key, so that case also ends in the rethrow below.
                return (bool)obj;

            }
            catch (Exception ex)
            {
                Logger.WriteError(ex,"PluginData.SetObjectsFromPlugin: Exeption");
                throw new ArgumentOutOfRangeException("", ex);
            }
        }
        #endregion

        #region -private methods

        private object GetValue(string key, object obj)
        {
            var kvs = KeyValueStoreFactory.Create(key);
            Logger.WriteInfo("PluginData.GetObjectFromPlugin: key found = {0}", kvs != null);

            if (kvs == null) return null;

            return kvs.GetValue(obj);
        }

        #endregion
    }
}
