/*
 * Finds the INF file of a driver package folder whose path is taken relative to the program's base
 * directory. Path.Combine uses an absolute packagePath unchanged. GetInfFilePath returns null when
 * the folder is missing or holds no INF file.
 */
namespace PrtDrvInst
{
    using System;
    using System.IO;

    /// <summary>
    /// ドライバインストレーションパッケージクラス
    /// </summary>
    public class DriverPackage
    {
        private string FPackagePath;

        /// <summary>
        /// パッケージのフォルダ (相対パスはexeのフォルダから)
        /// </summary>
        /// <param name="packagePath">インストレーションフォルダへのパス</param>
        public DriverPackage(string packagePath)
        {
            this.FPackagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, packagePath);
        }

        /// <summary>
        /// パッケージ内のINFファイルのフルパスを返す (無ければnull)
        /// </summary>
        /// <returns>INFファイルのパス</returns>
        public string GetInfFilePath()
        {
            if (Directory.Exists(this.FPackagePath) == false)
            {
                return null;
            }
            string[] infFiles = Directory.GetFiles(this.FPackagePath, "*.inf");
            // If there are several INF files, the first one Directory.GetFiles returns is used;
            // the list is not sorted here.
            return (infFiles.Length > 0) ? infFiles[0] : null;
        }
    }
}
