/*
 * Holds the request key strings. Each store's IsSupportedKey compares against one PLUGINKEY value
 * with ==, so matching is exact and case-sensitive; for example, only "IsSupported" selects
 * KvsIsSupported.
 */
using EvdaRel.Model.SbmCommon;
using SbmPlugin.Model.Plugin;

namespace QUAVIVIA.Model.Kvs.Concrete
{
    class PluginRequestKey
    {
        public static string BASEKEY_CUURENT_LANGUAGE = "CurrentLanguage";
        public static string BASEKEY_NAVIGATE_TO_BROWSEFOLDER = "NavigateToBrowseFolder";
        public static string BASEKEY_CYMEREL_ACCOUNT = "CymerelAccount";
        public static string PLUGINKEY_NAME = "Name";
        public static string PLUGINKEY_DESCRIPTION = "Description";
        public static string PLUGINKEY_VIEW = "View";
        public static string PLUGINKEY_IS_SUPPORTED = "IsSupported";
        public static string PLUGINKEY_BASE = "Base";
        public static string PLUGINKEY_PATH = "Path";
    }
}
