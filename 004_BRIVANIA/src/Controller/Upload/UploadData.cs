/*
 * Holds the settings and file lists for one upload-style operation. UploadData carries the scan
 * page count, input and output image paths, a cancellation token, the owning window and cursor,
 * output naming, file format, save locations, password, bundling and OCR options.
 * UploadDataEventArgs tags an event with an UploadDataStyle and an optional base filename. Nothing
 * here reads or checks these values, so callers must fill every field they rely on.
 */
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BRIVANIA.Common;
using BRIVANIA.Entity;
using BRIVANIA.Interface;

namespace BRIVANIA.Controller.Upload
{
    /// <summary>
    /// Members carry explicit values 0 to 3, so code that stores or compares the numbers keeps
    /// working if the members are reordered.
    /// </summary>
    public enum UploadDataStyle
    {
        FileOption = 0,
        FileList = 1,
        BaseFilename = 2,
        BeforeOCR = 3,
    }

    public class UploadDataEventArgs
    {
        /// <summary>
        /// Set only by the constructor, so an event's style cannot change after creation, while
        /// BaseFilename stays writable.
        /// </summary>
        public UploadDataStyle UploadDataStyle { get; private set; }
        public string BaseFilename { get; set; }

        public UploadDataEventArgs(UploadDataStyle uploadDataStyle)
        {
            UploadDataStyle = uploadDataStyle;
        }
    }

    public class UploadData
    {
        #region Members
        #region IUploadData implementation

        public int CountPageOfScanning { get; set; }

        /// <summary>
        /// ImageUpload is the input list; ImageUploaded and ImageFailed are not set by ScanToRenvelin.
        /// </summary>
        public IList<string> ImageUpload { get; set; }

        public IList<string> ImageUploaded { get; set; }

        public IList<string> ImageFailed { get; set; }
        #endregion

        #region Properties

        public CancellationToken RequestToken { get; set; }

        public Window WindowOwner { get; set; }

        public Cursor CursorDefault { get; set; }

        public string BaseFileName { get; set; }

        public string BaseFileFormat { get; set; }

        public string BaseColorType { get; set; }

        public IFileFormat FileFormat { get; set; }

        public IList<ISaveLocation> SaveLocations { get; set; }

        public string Password { get; set; }

        public bool BundlePage { get; set; }

        public string OCRLanguage { get; set; }

        public bool OCRRemoveBlankPage { get; set; }

        public bool OCRImageEnhancement { get; set; }
        #endregion
        #endregion
    }
}
