namespace PrtDrvInst
{
    using System.Globalization;
    using SetupCommonLib;

    /// <summary>
    /// 言語情報クラス
    /// </summary>
    public static class LangInformation
    {
        /// <summary>
        /// PSドライバのフォルダ名に使う言語名 (/Lang の指定、無ければOSのUI言語 例: ENU, FRA, JPN)
        /// </summary>
        /// <returns>言語名</returns>
        public static string GetLangName()
        {
            string langName = CommandLine.GetCommandLineData(CommandLine.OpenConstants.CMD_LANG);
            if (string.IsNullOrEmpty(langName))
            {
                langName = CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName;
            }
            return langName;
        }
    }
}
