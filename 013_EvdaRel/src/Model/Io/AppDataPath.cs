using System;
using System.IO;

namespace EvdaRel.Model.Io
{
    /// <summary>
    /// ログ・ユーザー設定・ジョブを置くユーザーごとのフォルダ
    /// </summary>
    public static class AppDataPath
    {
        private static readonly string COMPANY_FOLDER = "Torritix";
        private static readonly string PRODUCT_FOLDER = "EvdaRel";

        public static string GetBasePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                COMPANY_FOLDER, PRODUCT_FOLDER);
        }
    }
}
