// Stand-in for the Windows device host (Windows.Devices.Enumeration), which cannot be had here.
// The devices are the lines "name|thumbnail file" of the list file that the program's
// appSettings key "WinRTDeviceList" names; a device's thumbnail is the bytes of its file.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace Windows.Devices.Enumeration
{
    public class DeviceInformation
    {
        private string thumbnailPath;

        public string Name { get; private set; }

        public static Task<DeviceInformationCollection> FindAllAsync(string selector)
        {
            string list = ConfigurationManager.AppSettings["WinRTDeviceList"];
            var devices = File.ReadAllLines(list)
                .Where(line => line.Contains("|"))
                .Select(line => line.Split('|'))
                .Select(parts => new DeviceInformation { Name = parts[0], thumbnailPath = parts[1] });
            return Task.FromResult(new DeviceInformationCollection(devices));
        }

        public Task<DeviceThumbnail> GetThumbnailAsync()
        {
            return Task.FromResult(new DeviceThumbnail(File.ReadAllBytes(thumbnailPath)));
        }
    }

    public class DeviceInformationCollection : List<DeviceInformation>
    {
        public DeviceInformationCollection(IEnumerable<DeviceInformation> devices) : base(devices)
        {
        }
    }

    public class DeviceThumbnail
    {
        private readonly byte[] data;

        public DeviceThumbnail(byte[] data)
        {
            this.data = data;
        }

        public ulong Size => (ulong)data.Length;

        public Task<IBuffer> ReadAsync(IBuffer buffer, uint count, InputStreamOptions options)
        {
            var target = (Windows.Storage.Streams.Buffer)buffer;
            target.Data = data.Take((int)Math.Min(count, target.Capacity)).ToArray();
            return Task.FromResult<IBuffer>(target);
        }
    }
}
