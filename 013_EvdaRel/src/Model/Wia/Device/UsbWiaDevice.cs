/*
 * Wraps a WIA device attached over USB, accepted only when its description ends in "(USB)". The
 * constructor and IsSupportedDevice share CheckDevice, and each opens a temporary WiaDevice for
 * the id. The constructor stores the name and description, and Model extracts the model from that
 * description on first successful read. Connection is always USB.
 */
using System;
using System.Text.RegularExpressions;
using EvdaRel.Common.Log;
using EvdaRel.Model.Wia.Utils;
using EvdaRel.Model.Native;

namespace EvdaRel.Model.Wia.Device
{
    public class UsbWiaDevice : IWiaDevice
    {
        private static readonly string MODEL_CAPTURE_STR = "model";
        /// <summary>
        /// For "Scanner B (USB)" the greedy model group captures "Scanner B", the text before the
        /// whitespace and suffix.
        /// </summary>
        private static readonly string USB_DEVICE_DESCR_PATTERN = "(?<" + MODEL_CAPTURE_STR + ">.+)\\s+\\(USB\\)$";

        public UsbWiaDevice(string deviceId)
        {
            // The native device lives only for this block, and only the two strings read inside it
            // survive.
            using (WiaDevice device = new WiaDevice(deviceId))
            {
                // Throws rather than returning a partly built object, so callers should check
                // IsSupportedDevice first.
                if (!CheckDevice(device))
                    throw new NotSupportedException("UsbWiaDevice.UsbWiaDevice: Unsupported device");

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
                // While parsing fails, _model remains null and every read of Model re-runs the
                // regex and logs again.
                if (string.IsNullOrEmpty(_model))
                {
                    Logger.WriteInfo("WiaDevice.Model.get: Set _model");
                    Match m = Regex.Match(_wiaDescr, UsbWiaDevice.USB_DEVICE_DESCR_PATTERN);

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
        public WiaConnectionType Connection { get { return WiaConnectionType.USB; } }

        public static bool IsSupportedDevice(string deviceId)
        {
            Logger.WriteInfo("UsbWiaDevice.IsSupportedDevice: Start");

            // Exceptions from opening the device or from a null description reaching Regex.IsMatch
            // become false instead of propagating.
            try
            {
                using (WiaDevice device = new WiaDevice(deviceId))
                {
                    return CheckDevice(device);
                }
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "UsbWiaDevice.IsSupportedDevice: Exception");
                return false;
            }
        }

        static private bool CheckDevice(WiaDevice device)
        {
            string descr = device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
            Logger.WriteInfo("UsbWiaDevice.CheckDevice: desc = {0}", descr ?? "");

            // The suffix check ignores case.
            return Regex.IsMatch(descr, USB_DEVICE_DESCR_PATTERN, RegexOptions.IgnoreCase);
        }
    }
}
