/*
 * Chooses which IWiaDevice implementation to build for a WIA device id.
 */
using EvdaRel.Common.Log;
using EvdaRel.Model.Wia.Device;
using EvdaRel.Model.Native;

namespace EvdaRel.Model.Wia
{
    public class WiaDeviceFactory
    {

        /// <summary>
        /// Returns a WsdWiaDevice when that type's own support check passes. Every other id goes to
        /// ShWiaDevice, so this method never returns null.
        /// </summary>
        public static IWiaDevice Create(string deviceId)
        {
            Logger.WriteInfo("WiaDeviceFactory.create: Start (deviceId = {0})", deviceId);

            if (WsdWiaDevice.IsSupportedDevice(deviceId))
            {
                Logger.WriteInfo("WiaDeviceFactory.create: Start WsdWiaDevice (deviceId = {0})", deviceId);

                return (new WsdWiaDevice(deviceId));
            }
            else
            {
                Logger.WriteInfo("WiaDeviceFactory.create: Start UsborLan WiaDevice (deviceId = {0})", deviceId);
                return (new ShWiaDevice(deviceId));
            }
        }

        public WiaDeviceFactory()
        {
        }
	 }
}
