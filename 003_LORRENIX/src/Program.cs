/*
 * Loads the app settings, clears old logs, then saves a PNG thumbnail for each device interface
 * that matches a fixed class selector into a temp folder under the user path. Main sets the folder
 * path field first and then blocks on the async enumeration, so that order must hold. A failure on
 * one device is logged, and the loop moves on to the next.
 */
using System;
using System.IO;
using Windows.Devices.Enumeration;
using Windows.Storage;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using TELRORIX.Common;
using Utility = TELRORIX.Common.BRATEVEXUtility;

namespace LORRENIX
{
    class Program
    {
        /// <summary>
        /// Stays empty until Main assigns it, so EnumerateDeviceInterfaces must run only after that
        /// assignment.
        /// </summary>
        private static string folderIcon = string.Empty;
        private static readonly InitSetting m_InitSetting = new InitSetting();
        private const string selector = "System.Devices.InterfaceClassGuid:=\"{0ECEF634-6EF0-472A-8085-5AD023ECBCCD}\"";

        static void Main(string[] args)
        {
            try
            {
                // If loading the config fails, the program exits with no log and no work done.
                if (!m_InitSetting.GetAppConfig())
                {
                    return;
                }
                LogCtrl.ClearOldLog("LORRENIXLogFile", false);
                LogCtrl.WritelogInfo("GetIconWin8 Start");
                folderIcon = Utility.GetUserPath() + Utility.GetFolderTemp(@"FolderIconPrinter\Win8IconTemp");
                // Wait blocks until every device is processed, and any fault reaches the catch
                // below wrapped in an AggregateException.
                EnumerateDeviceInterfaces().Wait();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private static async Task EnumerateDeviceInterfaces()
        {            
            Utility.CreateFolderTemp(folderIcon);
            
            DeviceInformationCollection devices = await DeviceInformation.FindAllAsync(selector);
            foreach (var device in devices)
            {
                try
                {
                    DeviceThumbnail thumbnail = await device.GetThumbnailAsync();
                    // The file name comes from the device name, so two devices with the same name
                    // end up writing the same file.
                    string fileName = Path.Combine(folderIcon, device.Name + ".png");
                    // Creates or truncates the file so that GetFileFromPathAsync can find it, and
                    // closes the handle before the file is opened again.
                    File.Create(fileName).Dispose();
                    StorageFile fileSave = await StorageFile.GetFileFromPathAsync(fileName);
                    // The buffer is sized to the whole thumbnail length, so one ReadAsync call
                    // requests all of it.
                    Windows.Storage.Streams.Buffer buffer = new Windows.Storage.Streams.Buffer(Convert.ToUInt32(thumbnail.Size));
                    IBuffer thumbnailData = await thumbnail.ReadAsync(buffer, buffer.Capacity, InputStreamOptions.None);
                    IRandomAccessStream memStream = await fileSave.OpenAsync(FileAccessMode.ReadWrite);
                    using (var outputStream = memStream)
                    {
                        await outputStream.WriteAsync(thumbnailData);
                    }
                }
                catch (Exception ex)
                {
                    // Logs the error and goes on with the next device, so one bad thumbnail does
                    // not stop the rest.
                    LogCtrl.WritelogError(ex);
                }
            }
            LogCtrl.WritelogInfo("GetIconWin8 End");
        }
    }
}
