/*
 * Wraps a WIA device reached over the network, accepted only when its description ends in
 * "(NETWORK)". The constructor and IsSupportedDevice share CheckDevice, and each opens a
 * short-lived WiaDevice for the id. The constructor keeps the name and description it read, and
 * Model parses the stored description the first time it succeeds. Connection is fixed to LAN.
 */
using System;
using System.Text.RegularExpressions;
using EvdaRel.Common.Log;
using EvdaRel.Model.Wia.Utils;
using EvdaRel.Model.Native;

namespace EvdaRel.Model.Wia.Device
{
    public class LanWiaDevice : IWiaDevice
    {
        private static readonly string MODEL_CAPTURE_STR = "model";
        /// <summary>
        /// The greedy capture takes everything before the whitespace and suffix, so for "Scanner A
        /// (NETWORK)" the model group is "Scanner A".
        /// </summary>
        private static readonly string LAN_DEVICE_DESCR_PATTERN = "(?<" + MODEL_CAPTURE_STR + ">.+)\\s+\\(NETWORK\\)$";

        public LanWiaDevice(string deviceId)
        {
            // The native device is disposed before the constructor returns, and only the strings
            // read here are kept.
            using (WiaDevice device = new WiaDevice(deviceId))
            {
                // Throws for a description without the suffix, so callers test IsSupportedDevice
                // first.
                if (!CheckDevice(device))
                    throw new NotSupportedException("LanWiaDevice.LanWiaDevice: Unsupported device");

                _wiaName = device.ReadPropertyBstr(WiaConstant.WIAPROP_NAME);
                _wiaDescr = device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
            }

            _deviceId = deviceId;
        }

        private string _wiaDescr;
        private string _wiaName;
        private string _deviceId;
        private string _model;

        public string DeviceId { get { return _deviceId; } }
        public string Name { get { return _wiaName; } }
        public string Model
        {
            get
            {
                // A null or empty cache triggers parsing. After a failed match _model stays null,
                // so the parse runs again on every read.
                if (string.IsNullOrEmpty(_model))
                {
                    Logger.WriteInfo("WiaDevice.Model.get: Set _model");
                    Match m = Regex.Match(_wiaDescr, LanWiaDevice.LAN_DEVICE_DESCR_PATTERN);

                    if (m.Success)
                    {
                        _model = m.Groups[MODEL_CAPTURE_STR].Value;
                    }
                    else
                    {
                        Logger.WriteInfo("WiaDevice.Model.get: Unknwon model");
                    }
                }

                return _model;
            }
        }
        public WiaConnectionType Connection { get { return WiaConnectionType.LAN; } }

        public static bool IsSupportedDevice(string deviceId)
        {
            Logger.WriteInfo("LanWiaDevice.IsSupportedDevice: Start");

            // Any failure while opening the device or reading its description is logged and
            // reported as unsupported. This includes a null description, which Regex.IsMatch
            // rejects.
            try
            {
                using (WiaDevice device = new WiaDevice(deviceId))
                {
                    return CheckDevice(device);
                }
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "LanWiaDevice.IsSupportedDevice: Exception");
                return false;
            }
        }

        static private bool CheckDevice(WiaDevice device)
        {
            string descr = device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
            Logger.WriteInfo("LanWiaDevice.CheckDevice: desc = {0}", descr ?? "");

            // Matches regardless of case.
            return Regex.IsMatch(descr, LAN_DEVICE_DESCR_PATTERN, RegexOptions.IgnoreCase);
        }
    }
}
