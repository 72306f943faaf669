/*
 * Represents a WIA scanner recognized through the model XML files. The constructor reads the
 * device's description and accepts the device only if the description contains one of a model's
 * strings, remembering that model; otherwise it throws. AssignEvent and ConfigParam read a command
 * line from the 32-bit view of HKLM at the model's registry location, split it into an executable
 * path and an argument, and start that process, logging failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.Io;
using EvdaRel.Model.Native;
using EvdaRel.Model.UserSetting;
using EvdaRel.Model.Wia.Utils;

namespace EvdaRel.Model.Wia.Device
{
    public class ShWiaDevice : IWiaDevice
    {
        private const string ExtensionExe = ".exe";
        private const string FORMAT_ARGUMENTS = "\"{0}\"";

        private readonly string _deviceId;
        private string _wiaDescr;
        private string _wiaName;

        private ModelInformation _modelInfo;

        // レジストリ モード
        private RegistryView RegView =>
            Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

        /// <summary>
        /// Throws NotSupportedException for unrecognized devices, so every constructed instance has
        /// _modelInfo set, which Model, AssignEvent and ConfigParam rely on. The WiaDevice is
        /// disposed as soon as the name and description have been read.
        /// </summary>
        public ShWiaDevice(string deviceId)
        {
            using (var device = new WiaDevice(deviceId))
            {
                if (!CheckDevice(device))
                {
                    throw new NotSupportedException("ShWiaDevice.ShWiaDevice: Unsupported device");
                }

                _wiaName = device.ReadPropertyBstr(WiaConstant.WIAPROP_NAME);
                _wiaDescr = device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
            }

            _deviceId = deviceId;
        }
        
        public string DeviceId => _deviceId;

        public string Name => _wiaName;

        public string Model => _modelInfo.ModelName;

        public string DriverVersion => Utility.GetVersion(_deviceId);

        public void AssignEvent()
        {
            RegistryInfo regInfo = _modelInfo.AssignEventCommandRegistry.RegistryInfo;
            // The 32-bit registry view is used whatever the operating system's bitness.
            RegistryIo reg = new RegistryIo(RegistryHive.LocalMachine, regInfo.Key, RegistryView.Registry32);
            string outLaunchCommand = (string)reg.Load(regInfo.Value);
            Execute(outLaunchCommand);
        }

        public void ConfigParam()
        {
            RegistryInfo regInfo = _modelInfo.ConfigParamCommandRegistry.RegistryInfo;

            RegistryIo reg = new RegistryIo(RegistryHive.LocalMachine, regInfo.Key, RegistryView.Registry32);
            string outLaunchCommand = (string)reg.Load(regInfo.Value);
            Execute(outLaunchCommand);
        }

        private void Execute(string outLaunchCommand)
        {
            try
            {
                string filePath = string.Empty;
                string startupOption = string.Empty;

                // Contains is ordinal and case-sensitive, so only a lowercase ".exe" matches. When
                // it does not match, filePath stays empty and StartProcess is still called, which
                // then logs its own failure.
                if (outLaunchCommand.Contains(ExtensionExe))
                {

                    int startIndex = outLaunchCommand.IndexOf("\"") + 1;
                    // The offset of 3 points at the final "e" of "exe"; the Substring length
                    // counts from the start index through that character.
                    int index = outLaunchCommand.LastIndexOf(ExtensionExe) + 3;
                    // For the command "C:\x\a.exe" /opt, startIndex is 1 and ".exe" starts at 7,
                    // so index is 10 and the path is C:\x\a.exe. Without quotes, IndexOf returns
                    // -1 and startIndex becomes 0.
                    filePath = outLaunchCommand.Substring(startIndex, index - startIndex + 1);

                    try
                    {   
                        // Skips ".exe", the closing quote (when the path was quoted) and one space;
                        // when nothing follows, Substring throws and the option stays empty.
                        int optionStart = outLaunchCommand.LastIndexOf(ExtensionExe) + (startIndex > 0 ? 6 : 5);
                        // In the quoted example, optionStart is 7 + 6 = 13, giving /opt. For
                        // C:\a.exe -x, startIndex is 0 and optionStart is 4 + 5 = 9, giving -x.
                        startupOption = outLaunchCommand.Substring(optionStart,
                            outLaunchCommand.Length - optionStart);
                    }
                    catch (Exception) {}
                }
                
                StartProcess(filePath, startupOption);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ShWiaDevice.Execute");
            }
        }

        /// <summary>
        /// Returns true as soon as the process has started, without waiting for it to finish, and
        /// returns false after logging any failure.
        /// </summary>
        public static bool StartProcess(string processPath, string processArgument)
        {
            try
            {
                Logger.WriteInfo("ShWiaDevice.StartProcess processPath: {0}", processPath);
                Logger.WriteInfo("ShWiaDevice.StartProcess processArgument: {0}", processArgument);

                Process startProc = new Process();
                startProc.StartInfo.FileName = processPath;
                if (!string.IsNullOrEmpty(processArgument))
                {
                    // The whole argument is trimmed and wrapped in one pair of quotes, so /opt is
                    // passed as "/opt" and a multi-word option arrives as a single argument.
                    processArgument = string.Format(FORMAT_ARGUMENTS, processArgument.Trim());
                    startProc.StartInfo.Arguments = processArgument;
                }

                startProc.Start();
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ShWiaDevice.StartProcess");
                return false;
            }
        }

        public WiaConnectionType Connection => WiaConnectionType.UsbOrLan;

        private bool CheckDevice(WiaDevice device)
        {
            try
            {
                var description = device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);

                Logger.WriteInfo("ShWiaDevice.CheckDevice: desc = {0}", description ?? "");
                if (string.IsNullOrEmpty(description))
                {
                    return false;
                }

                // The model files are reread on every check.
                List<ModelInformation> modelInfoList = ModelInformation.CreateFromFile();
                foreach (var modelInfo in modelInfoList)
                {
                    foreach (var wiaDesc in modelInfo.WiaDescription)
                    {
                        if (string.IsNullOrEmpty(wiaDesc))
                        {
                            continue;
                        }
                        
                        // Case-insensitive substring test. The first model in file enumeration
                        // order that has any matching non-empty string wins.
                        if (description.ToLower().Contains(wiaDesc.ToLower()))
                        {
                            _modelInfo = modelInfo;
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure, whether in loading the models or in matching, counts as an
                // unsupported device.
                Logger.WriteError(ex, "ShWiaDevice.CheckDevice");
            }

            return false;
        }
    }
}
