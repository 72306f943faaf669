/*
 * Looks up a device driver version string. It tries the native GetDriverVersion call first. If
 * that gives nothing, it reads the DriverVersion value under the device's class key in HKLM,
 * trying CurrentControlSet first and then ControlSet001. The registry view follows the bitness of
 * the operating system. Any exception is logged and the method returns an empty string.
 */
using System;
using System.Text;
using EvdaRel.Model.Native.Core;
using EvdaRel.Model.Io;
using Microsoft.Win32;
using EvdaRel.Common.Log;

namespace EvdaRel.Common
{
    public class Utility
    {
#pragma warning disable 1591
        /// <summary>
        /// The {0} placeholder is filled with deviceID as given, under Control\Class.
        /// </summary>
        private const string CurrentControlSet = @"SYSTEM\CurrentControlSet\Control\Class\{0}";
        private const string ControlSet001 = @"SYSTEM\ControlSet001\Control\Class\{0}";
        private const string KeyDriverVersion = "DriverVersion";
#pragma warning restore 1591

        /// <summary>
        /// Registryの参照先
        /// 環境ごとに参照先を変える場合があるので
        /// 管理しやすいようプロパティに
        /// </summary>
        /// <returns></returns>
        private static Microsoft.Win32.RegistryView RegView
        {
            get
            {
                // On a 64-bit system this asks for the native 64-bit view rather than the
                // redirected 32-bit one.
                if (Environment.Is64BitOperatingSystem)
                {
                    return RegistryView.Registry64;
                }
                else
                {
                    return RegistryView.Registry32;
                }
            }
        }

        /// <summary>
        /// GetVersion
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public static string GetVersion(string deviceID)
        {
            string version = string.Empty;
            try
            {
                // NativeMethodsのGetDriverVersion
                Logger.WriteInfo("Utility.GetVersion Start Get Version1");
                StringBuilder strDevId = new StringBuilder(deviceID);
                // The native call receives a buffer with capacity 128. An empty result sends the
                // lookup on to the registry.
                StringBuilder strBufVersion = new StringBuilder(128);
                NativeMethods.GetDriverVersion(strDevId, strBufVersion);
                string strVersion = strBufVersion.ToString();
                if (!string.IsNullOrEmpty(strVersion))
                {
                    // The early return skips the "End Get Version1" log line.
                    return strVersion;
                }
                Logger.WriteInfo("Utility.GetVersion End Get Version1");

                Logger.WriteInfo("Utility.GetVersion Start Get Version2");
                // CurrentControlSetから探索
                string path = string.Empty;
                path = string.Format(Utility.CurrentControlSet, deviceID);
                RegistryIo objRegistry = new RegistryIo(RegistryHive.LocalMachine, path, Utility.RegView);
                string strVer = objRegistry.Load(KeyDriverVersion).ToString();

                //空の場合は、ControlSet001で探索
                if (string.IsNullOrEmpty(strVer))
                {
                    path = string.Format(Utility.ControlSet001, deviceID);
                    RegistryIo objRegistryCTL = new RegistryIo(RegistryHive.LocalMachine, path, Utility.RegView);
                    string strVerCTL = objRegistryCTL.Load(KeyDriverVersion).ToString();

                    // When both control sets give an empty value, version stays empty.
                    if (!string.IsNullOrEmpty(strVerCTL))
                    {
                        version = strVerCTL;
                    }
                }
                else
                {
                    version = strVer;
                }
                Logger.WriteInfo("Utility.GetVersion End Get Version2");
            }
            catch (Exception error)
            {
                // A failure at any step, including the native call, is logged here and the method
                // returns the empty string.
                Logger.WriteError(error, "Utils.GetVersion");
            }
            return version;
        }
    }
}
