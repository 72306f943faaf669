/*
 * Describes a group of files in one folder, with their color type and format. OrderdFilePathArray
 * turns the indexed name list into full paths sorted by Index. It is excluded from XML so that it
 * is never written out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace EvdaRel.Model.Job.Data
{
    public class FileInfo
    {
        public int Index { get; set; }
        public string Name { get; set; }
    }

    public class FileInfoData
    {
        public string FolderPath { get; set; }
        public string ColorType { get; set; }
        public string FileFormat { get; set; }

        public List<FileInfo> FileInfoArray = new List<FileInfo>();

        [XmlIgnore]
        public IEnumerable<string> OrderdFilePathArray
        {
            get
            {
                if (FileInfoArray != null && !string.IsNullOrEmpty(FolderPath))
                {
                    // The result is deferred, so later changes to the list or the folder show up
                    // when it is enumerated. Example: folder "out" with entries {2,"b.jpg"} and
                    // {1,"a.jpg"} gives "out\a.jpg" and then "out\b.jpg".
                    return FileInfoArray.OrderBy(fileInfo => fileInfo.Index).Select(fileInfo => Path.Combine(FolderPath, fileInfo.Name));
                }
                // A null list or an empty folder gives an empty sequence, never null.
                return Enumerable.Empty<string>();
            }
        }
    }
}
