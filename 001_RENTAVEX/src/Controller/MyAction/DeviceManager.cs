/*
 * Discovers devices through native calls and checks the connection to one of them by ID. The
 * constructor registers a native error-message callback chosen by Windows version, then builds the
 * Devices list once. To do that it asks native code for a device count and a delimited description
 * string, running each native call on its own thread with a timeout. Connect runs a native check
 * and then releases native resources. Errors and native messages are written to the log rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting.Messaging;

namespace RENTAVEX.Controller.MyAction
{
    public class DeviceManager
    {
        private TELRORIX.OS_SYSTEM m_OsName;
        /// <summary>
        /// Filled only by GetListDeviceInfor, and left empty when discovery fails or times out.
        /// </summary>
        List<DeviceInfo> devices = null;
        public List<DeviceInfo> Devices { get { return devices; } }
        /// <summary>
        /// Separators in the native device string: star splits one device from the next, and end
        /// splits the fields within one device.
        /// </summary>
        readonly char star = '*';
        readonly char end = '?';
        /// <summary>
        /// The delegates are kept in fields so they stay reachable while native code holds the
        /// callback; if the garbage collector freed one, native code would call into freed memory.
        /// </summary>
        NativeMethods.dlGetMessageErrorForWin2003 cbGetMessageError;
        NativeMethods.dlGetMessageError cbGetMessageError_;
        public DeviceManager()
        {
            try
            {
                devices = new List<DeviceInfo>();
                m_OsName = VersionWindow.NameOS;
                // Only one of the two callback signatures is registered, matching the OS that
                // VersionWindow reports.
                if (m_OsName == OS_SYSTEM.WINDOW_XP2003)
                {
                    cbGetMessageError = new NativeMethods.dlGetMessageErrorForWin2003(onGetMessageError);
                    NativeMethods.GetMessageErrorForWin2003(cbGetMessageError);
                }
                else
                {
                    cbGetMessageError_ = new NativeMethods.dlGetMessageError(onGetMessageError);
                    NativeMethods.GetMessageError(cbGetMessageError_);
                }
                // A discovery failure is only logged, so construction still succeeds and Devices
                // is simply an empty list.
                if (!GetListDeviceInfor())
                {
                    LogCtrl.WritelogError(TELRORIX.LogMessage.MY_ACTION_GET_LIST_DEVICE_ERROR);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Native messages containing the case-sensitive text ERROR go to the error log together
        /// with the line code. Other messages go to the info log with the code appended directly.
        /// Null or empty messages are dropped.
        /// </summary>
        private void onGetMessageError(string szMessageError, int iLineCode)
        {
            string mess = "ERROR";
            string code = Convert.ToString(iLineCode);
            if (!string.IsNullOrEmpty(szMessageError))
            {
                if (szMessageError.IndexOf(mess) != -1)
                {
                    LogCtrl.WritelogError(szMessageError + TELRORIX.LogMessage.MY_ACTION_LINE_ERROR + code);
                }
                else
                {
                    LogCtrl.WritelogInfo(szMessageError + code);
                }
            }
        }

        /// <summary>
        /// HandleProcessCorruptedStateExceptions lets the catch blocks below receive an
        /// AccessViolationException raised by native code, which .NET Framework otherwise does not
        /// deliver to managed catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private bool GetListDeviceInfor()
        {
            try
            {
                bool blCheck = false;
                if (devices == null)
                    devices = new List<DeviceInfo>();
                else
                    devices.Clear();

                string arraydevices = string.Empty;
                bool bIs2003OS = (m_OsName == OS_SYSTEM.WINDOW_XP2003);
                LogCtrl.WritelogInfo(TELRORIX.LogMessage.MY_ACTION_DEVICE_NAME_OS + m_OsName.ToString());
                int inumber = 0;
                bool pGetDevice = false;
                int count = 0;
                // The native count runs on a separate thread and this thread polls it every 300
                // ms, giving up after ten polls, about 3 seconds. A call that finishes after 1 s
                // ends the loop at the fourth poll, 1.2 s. On timeout the worker thread keeps
                // running, and false is returned with the list already cleared.
                System.Threading.Thread WiaGetNumDevicesThread = new System.Threading.Thread(() =>
                {
                    pGetDevice = NativeMethods.WiaGetNumDevices(ref inumber, bIs2003OS);
                });
                WiaGetNumDevicesThread.Name = "WiaGetNumDevices";
                WiaGetNumDevicesThread.Start();
                do
                {
                    System.Threading.Thread.Sleep(300);
                    count += 1;
                    if (WiaGetNumDevicesThread.IsAlive && count >= 10)
                    {
                        return false;
                    }
                }
                while (WiaGetNumDevicesThread.IsAlive);

                LogCtrl.WritelogInfo(TELRORIX.LogMessage.MY_ACTION_TOTAL_NUMBER_SCAN + inumber.ToString());
                if (inumber > 0)
                {
                    // The buffer is sized at 1024 characters per device, so 3 devices give a
                    // capacity of 3072.
                    StringBuilder arrayscannerdevice = new StringBuilder(inumber * 1024);
                    count = 0;
                    // Enumeration uses the same thread-and-poll pattern with the same limit of ten
                    // 300 ms polls.
                    System.Threading.Thread EnumerateDevicesThread = new System.Threading.Thread(() =>
                    {
                        pGetDevice = NativeMethods.EnumerateDevices(arrayscannerdevice, inumber);
                    });
                    EnumerateDevicesThread.Name = "EnumerateDevices";
                    EnumerateDevicesThread.Start();
                    do
                    {
                        System.Threading.Thread.Sleep(300);
                        count += 1;
                        if (EnumerateDevicesThread.IsAlive && count >= 10)
                        {
                            return false;
                        }
                    }
                    while (EnumerateDevicesThread.IsAlive);
                    LogCtrl.WritelogInfo(TELRORIX.LogMessage.MY_ACTION_ARRAY_SCANNER + arrayscannerdevice.ToString());
                    arraydevices = arrayscannerdevice.ToString();
                }

                // A zero count or an empty string is reported as false.
                if (string.IsNullOrEmpty(arraydevices) || inumber == 0)
                    return false;

                // Example: 'a?b?c?d?e?f?1?g*' splits on '*' into one entry plus a trailing empty
                // string, which is skipped. The entry splits on '?' into eight fields, giving ID
                // a, Name b and so on, with IsNetwork true because field 6 is not '0'. Entries
                // with fewer than eight fields are dropped, and fields beyond the eighth are
                // ignored.
                string[] scannerdevices = arraydevices.Split(star);
                foreach (string itemdevice in scannerdevices)
                {
                    if (!string.IsNullOrEmpty(itemdevice.ToString()))
                    {
                        DeviceInfo deviceinfo = new DeviceInfo();
                        string[] device = itemdevice.Split(end);
                        if (device.Length >= 8)
                        {
                            deviceinfo.ID = device[0];
                            deviceinfo.Name = device[1];
                            deviceinfo.Description = device[2];
                            deviceinfo.Port = device[3];
                            deviceinfo.ModelName = device[4];
                            deviceinfo.Url = device[5];
                            deviceinfo.IsNetwork = (device[6] != "0");
                            deviceinfo.FriendlyName = device[7];
                            devices.Add(deviceinfo);
                        }
                    }
                }
                // True only when at least one entry was parsed into a device.
                blCheck = devices.Count > 0;
                LogCtrl.WritelogInfo(TELRORIX.LogMessage.MY_ACTION_COUNT_DEVICE + devices.Count.ToString());
                return blCheck;
            }
            catch (AccessViolationException avEx)
            {
                LogCtrl.WritelogError(avEx);
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #region collect info

        /// <summary>
        /// An empty or null ID returns 0 without calling native code. Otherwise the native check
        /// result is returned as is, with Release called after the check on the normal path. Any
        /// exception, including an access violation, is logged and also returns 0.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public int Connect(string deviceID)
        {
            try
            {
                int iResult = -1;
                if (string.IsNullOrEmpty(deviceID))
                {
                    return 0;
                }
                iResult = NativeMethods.CreateDeviceAndCheckConnect(deviceID);
                NativeMethods.Release();

                return iResult;
            }
            catch (AccessViolationException avEx)
            {
                LogCtrl.WritelogError(avEx);
                return 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return 0;
            }
        }
        #endregion
    }
}
