namespace QUAVIVIA.Model.Kvs.Concrete
{
    /// <summary>
    /// ホスト(IBase)の受け取り
    /// </summary>
    class KvsBase : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_BASE;
        }

        public object GetValue(object obj)
        {
            // Like Path, always reports success; the plug-in calls nothing back on the host.
            return true;
        }
    }
}
