/*
 * Owns one native WIA device handle. The constructor opens it by device id and throws if the
 * handle comes back zero. Property reads go through the handle, and Dispose releases it once and
 * zeroes it, so a second Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using EvdaRel.Model.Native.Core;

namespace EvdaRel.Model.Native
{
    /// <summary>
    /// WinNativeCore の WIA デバイス ハンドル。Dispose で解放する。
    /// </summary>
    public class WiaDevice : IDisposable
    {
        private static readonly uint PROPERTY_BUFFER_SIZE = 256;

        private IntPtr _device;

        public WiaDevice(string deviceId)
        {
            _device = NativeMethods.WncWiaCreateDevice(deviceId);
            if (_device == IntPtr.Zero)
            {
                throw new ArgumentException("WiaDevice.WiaDevice: Cannot open device " + deviceId);
            }
        }

        /// <summary>
        /// 文字列プロパティを読む。失敗した HRESULT は例外になる。
        /// </summary>
        public string ReadPropertyBstr(uint propId)
        {
            var str = new StringBuilder((int)PROPERTY_BUFFER_SIZE);
            // The StringBuilder capacity and the size passed to native code are the same constant,
            // so both sides use the same buffer length. A failing HRESULT throws before the text
            // is read.
            Marshal.ThrowExceptionForHR(NativeMethods.WncWiaReadPropertyBstr(_device, propId, str, PROPERTY_BUFFER_SIZE));
            return str.ToString();
        }

        public void Dispose()
        {
            if (_device != IntPtr.Zero)
            {
                NativeMethods.WncWiaDeleteDevice(_device);
                _device = IntPtr.Zero;
            }
        }
    }
}
