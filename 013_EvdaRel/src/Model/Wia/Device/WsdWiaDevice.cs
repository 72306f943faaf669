/*
 * Recognizes WIA devices reached over WSD by their description property and exposes their id, WIA
 * name and model. IsSupportedDevice is the test that does not throw: it logs and returns false on
 * any error. The constructor repeats the same match and throws on a device that is unsupported or
 * cannot be opened. Both open a WiaDevice only briefly and dispose it before returning.
 */
using System;
using System.Text.RegularExpressions;
using EvdaRel.Common.Log;
using EvdaRel.Model.Native;
using EvdaRel.Model.Wia.Utils;

namespace EvdaRel.Model.Wia.Device
{
    /// <summary>
    /// Wraps a WIA device whose description ends in "(WSD)"; the model is the text before that
    /// suffix.
    /// </summary>
    public class WsdWiaDevice : IWiaDevice
    {
        private static readonly string MODEL_CAPTURE_STR = "model";
        /// <summary>
        /// Captures everything before the whitespace and the closing "(WSD)". For the description
        /// "Office Scanner X1 (WSD)" the model group is "Office Scanner X1". Matching ignores case,
        /// so "(wsd)" also passes.
        /// </summary>
        private static readonly string WSD_DEVICE_DESCR_PATTERN = "(?<" + MODEL_CAPTURE_STR + ">.+)\\s+\\(WSD\\)$";

        private string _deviceId;
        private string _wiaName;
        private string _model;

        public WsdWiaDevice(string deviceId)
        {
            using (WiaDevice device = new WiaDevice(deviceId))
            {
                Match m = Regex.Match(device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION), WSD_DEVICE_DESCR_PATTERN, RegexOptions.IgnoreCase);
                if (!m.Success)
                    throw new NotSupportedException("WsdWiaDevice.WsdWiaDevice: Unsupported device");

                _model = m.Groups[MODEL_CAPTURE_STR].Value;
                _wiaName = device.ReadPropertyBstr(WiaConstant.WIAPROP_NAME);
            }

            _deviceId = deviceId;
        }

        public string DeviceId { get { return _deviceId; } }
        public string Name { get { return _wiaName; } }
        public string Model { get { return _model; } }
        public WiaConnectionType Connection { get { return WiaConnectionType.WSD; } }

        public static bool IsSupportedDevice(string deviceId)
        {
            Logger.WriteInfo("WsdWiaDevice.IsSupportedDevice: Start");

            try
            {
                using (WiaDevice device = new WiaDevice(deviceId))
                {
                    string descr = device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
                    Logger.WriteInfo("WsdWiaDevice.IsSupportedDevice: desc = {0}", descr ?? "");
                    // A null description makes IsMatch throw, and the catch below turns that into
                    // false.
                    return Regex.IsMatch(descr, WSD_DEVICE_DESCR_PATTERN, RegexOptions.IgnoreCase);
                }
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "WsdWiaDevice.IsSupportedDevice: Exception");
                return false;
            }
        }
    }
}
