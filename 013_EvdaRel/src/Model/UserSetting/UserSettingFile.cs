using System.IO;
using System.Linq;
using EvdaRel.Model.Io;
using EvdaRel.Model.Io.Service;

namespace EvdaRel.Model.UserSetting
{
    /// <summary>
    /// ユーザー設定ファイル: AppDataPath\UserSetting\{name}.xml (DataContract XML)
    /// </summary>
    internal static class UserSettingFile
    {
        private static readonly string FOLDERNAME_USERSETTING = "UserSetting";

        public static SerializedFileIo<T> Open<T>(string name)
        {
            // Device ids hold "\" and braces, so every character outside letters and digits
            // becomes "_" to keep one flat file name.
            string fileName = new string(name.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray()) + ".xml";
            string filePath = Path.Combine(AppDataPath.GetBasePath(), FOLDERNAME_USERSETTING, fileName);
            return new SerializedFileIo<T>(filePath) { IsCrypted = false, Serializer = new DataContractStreamSerializer<T>() };
        }
    }
}
