using System.Collections.Generic;
using System.Threading;
using System.Windows;
using BRIVANIA.Interface;

namespace BRIVANIA.Controller.Upload
{
	/// <summary>
	/// Everything one upload needs, passed as a single object. RequestToken lets the caller cancel
	/// the upload; Password and BundlePage are set per job alongside the chosen FileFormat.
	/// </summary>
	public class UploadData
	{
		public Window WindowOwner { get; set; }
		public IList<string> ImageUpload { get; set; }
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
		public CancellationToken RequestToken { get; set; }
	}
}
