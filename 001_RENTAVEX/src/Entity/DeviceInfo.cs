using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace RENTAVEX.Entity
{
    public class DeviceInfo
    {
        /// <summary>
        /// link device
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// name device
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ipht or usb
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// port
        /// </summary>
        public string Port { get; set; }
        /// <summary>
        /// Mo ta
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// check Ket noi mang
        /// </summary>
        public bool IsNetwork { get; set; }
        /// <summary>
        /// FriendlyName
        /// </summary>
        public string FriendlyName { get; set; }

        /// <summary>
        /// ModelName
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Ket noi DV
        /// CreateDevice va check dv ket noi
        /// </summary>
        /// <returns></returns>
        public int IsConnected()
        {
            // run time connect
            return Connect();
        }
        /// <summary>
        /// Lets the AccessViolationException catch below receive a corrupted-state exception, which
        /// .NET 4 otherwise does not deliver to managed catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private int Connect()
        {
            int iTime = 0;
            int iResult = 0;
            try
            {
                // The native call runs on its own thread so this method can poll it and give up
                // after a fixed wait instead of blocking.
                Thread t2 = new Thread(() => { iResult = ConnectNative(); });
                t2.Name = "ThreadConnectedDevice";
                t2.Start();
                do
                {
                    // Polls every 500 ms; with the limit of 10 ticks below the wait is about 5
                    // seconds (10 x 500 ms).
                    Thread.Sleep(500);
                    iTime++;
                    // if connect takes >= 5s -> release device!
                    if (t2.IsAlive && iTime >= 10)
                    {
                        // Released here on time out, and again in finally, so every exit path ends
                        // with Release called.
                        NativeMethods.Release();
                        // log Time out
                        LogCtrl.WritelogWarning(LogMessage.DEVICE_INFO_CONNECT_TIME_OUT + iTime.ToString());
                        // A time out reports 0, the same value the caller gets when no result was
                        // set.
                        return 0;
                    }
                } while (t2.IsAlive);
            }
            catch (AccessViolationException ex)
            {
                // don't run try catch Thread t2  exception can't catch!
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {

                LogCtrl.WritelogError(ex);
            }
            finally
            {
                NativeMethods.Release();
            }
           
            // Still 0 if the thread never assigned a result.
            return iResult;
        }

        /// <summary>
        /// Runs the native connect on the worker thread and logs any exception it raises there.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private int ConnectNative()
        {
            try
            {
                return NativeMethods.CreateDeviceAndCheckConnect(ID);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return 0;
            }
        }

    }
}
