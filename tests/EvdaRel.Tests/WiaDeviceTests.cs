/*
 * Checks how WiaDeviceFactory.Create turns a device id into a device object, using the device list
 * named by WIA_DEVICE_LIST. A description matching a known model gives a ShWiaDevice, a WSD
 * description gives a WsdWiaDevice, and an unknown model or id throws. A driver version missing
 * from the list is read from the registry.
 */
using System;
using EvdaRel.Model.Wia;
using Microsoft.Win32;
using EvdaRel.Model.Wia.Device;
using Xunit;

namespace EvdaRel.Tests
{
    /// <summary>
    /// Devices come from the WIA stand-in's device list; models from Device\*.xml beside EvdaRel.dll.
    /// </summary>
    public class WiaDeviceTests : IDisposable
    {
        private readonly TestFolder _folder = new TestFolder();

        public WiaDeviceTests()
        {
            // Tab-separated lines give the id, name, description and driver version, after a
            // header line starting with #. Devices 0002 to 0004 leave the version empty.
            Environment.SetEnvironmentVariable("WIA_DEVICE_LIST", _folder.Write("devices.txt",
                "# id\tname\tdescription\tdriver version\n" +
                "{6BDD1FC6}\\0001\tOffice scanner\tTorritix DS-100 Scanner\t1.0.7.0\n" +
                "{6BDD1FC6}\\0002\tHall scanner\tDS-100 (WSD)\t\n" +
                "{6BDD1FC6}\\0003\tOther scanner\tAcme 9000\t\n" +
                "{6BDD1FC6}\\0004\tDesk scanner\tDS-100 Desk\t\n"));
        }

        public void Dispose()
        {
            _folder.Dispose();
        }

        [Fact]
        public void FactoryMatchesDescriptionToModelFile()
        {
            IWiaDevice device = WiaDeviceFactory.Create("{6BDD1FC6}\\0001");

            var sh = Assert.IsType<ShWiaDevice>(device);
            Assert.Equal("DS-100", sh.Model);
            Assert.Equal("Office scanner", sh.Name);
            Assert.Equal(WiaConnectionType.UsbOrLan, sh.Connection);
            Assert.Equal("1.0.7.0", sh.DriverVersion);
        }

        /// <summary>
        /// Without a version from the driver utility, the driver's registry key gives it.
        /// </summary>
        [Fact]
        public void DriverVersionFallsBackToRegistry()
        {
            // Mono keeps its registry under MONO_REGISTRY_PATH, so this key is written inside the
            // test folder and deleted with it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", _folder.Path);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{6BDD1FC6}\0004"))
            {
                key.SetValue("DriverVersion", "1.0.6.5");
            }

            Assert.Equal("1.0.6.5", Assert.IsType<ShWiaDevice>(WiaDeviceFactory.Create("{6BDD1FC6}\\0004")).DriverVersion);
        }

        [Fact]
        public void FactoryTakesWsdDeviceFirst()
        {
            IWiaDevice device = WiaDeviceFactory.Create("{6BDD1FC6}\\0002");

            Assert.IsType<WsdWiaDevice>(device);
            Assert.Equal("DS-100", device.Model);
            Assert.Equal(WiaConnectionType.WSD, device.Connection);
        }

        [Fact]
        public void UnknownModelOrDeviceIsRefused()
        {
            // Acme 9000 matches no model and throws NotSupportedException. Id 0009 is not in the
            // list at all, and the test only requires that some exception is thrown.
            Assert.Throws<NotSupportedException>(() => WiaDeviceFactory.Create("{6BDD1FC6}\\0003"));
            Assert.ThrowsAny<Exception>(() => WiaDeviceFactory.Create("{6BDD1FC6}\\0009"));
            Assert.False(UsbWiaDevice.IsSupportedDevice("{6BDD1FC6}\\0009"));
        }
    }
}
