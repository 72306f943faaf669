/*
 * Abstract IUpdater base whose three methods pass their arguments straight to static helpers and
 * return their results unchanged. BRATEVEXUtility handles folders and XML, and UpdateVersion
 * handles downloads.
 */
using TELRORIX.Common;
using System.IO;
using TELRORIX.Entity;

namespace TELRORIX.UpdateFactory
{
    public abstract class FactoryUpdater : IUpdater
    {
        public bool CreateFolderTemp(string folderTemp)
        {
            return BRATEVEXUtility.CreateFolderTemp(folderTemp);
        }

        public Stream DownLoader(string URLString)
        {
            return UpdateVersion.DownLoader(URLString);
        }

        public T ReadXml<T>(string pathFileInput) where T : class
        {
            return BRATEVEXUtility.ReadXml<T>(pathFileInput);
        }
    }
}
