/*
 * Updater contract: create a folder with a success flag, read a file into a class type, and turn a
 * URL string into a Stream.
 */
using System.IO;

namespace TELRORIX.UpdateFactory 
{
    public interface IUpdater
    {
        bool CreateFolderTemp(string folderTemp);

        T ReadXml<T>(string pathFileInput) where T : class;

        Stream DownLoader(string URLString);


    }
}
