/*
 * Answers the IsSupported request. It reads a device id from the request's extra XML elements,
 * creates the WIA device for it, and returns an XML-serialized IsSupportedResponse string. A
 * device counts as supported only when its connection type is USB or UsbOrLan. A supported device
 * is stored in PluginContext.Current.Device, where KvsView later picks it up; otherwise that slot
 * is cleared to null. Any failure, including a missing SbmService, is logged and answered with a
 * serialized false response instead of an exception.
 */
using QUAVIVIA.Model.Kvs.Concrete.Data;
using EvdaRel.Common.Log;
using EvdaRel.Common.Log.Entity;
using EvdaRel.Model.Io.Service;
using EvdaRel.Model.SbmCommon;
using EvdaRel.Model.Wia;
using System;
using System.Xml;

namespace QUAVIVIA.Model.Kvs.Concrete
{
    //!< isSupported.xmlからの呼び出し
    class KvsIsSupported : IKeyValueStore
    {
        /// <summary>
        /// Holds the last device created by GetValue, assigned whether or not it turns out to be
        /// supported; every instance shares it because it is static.
        /// </summary>
        public static IWiaDevice Device;
        public bool IsSupportedKey(string key)
        {
            return (key == PluginRequestKey.PLUGINKEY_IS_SUPPORTED);
        }

        public object GetValue(object obj)
        {
            try
            {
                Logger.WriteInfo("KvsIsSupported.GetValue: Start");
                
                if (SbmService.Current == null)
                {
                    throw new Exception("SbmService is null");
                }

                // If obj is not an XmlElement array, the cast yields null, the loop in GetDeviceId
                // throws, and the catch below returns a false response.
                var deviceId = GetDeviceId(obj as XmlElement[]);
                Logger.WriteInfo("KvsIsSupported.GetValue: Device id = {0}", deviceId);

                var device = WiaDeviceFactory.Create(deviceId);
                Device = device;
                var isSupported = IsSupportedDevice(device);
                
                return (GetResponse(isSupported));
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex,"KvsIsSupported.GetValue: Exception");
                return GetResponse(false);
            }
        }


        #region -private

        /// <summary>
        /// XMLからデバイスIDを取得する。
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        private string GetDeviceId(XmlElement[] elements)
        {
            //PluginRequestDataのValueにマッピング
            
            foreach (var element in elements)
            {
                // Each element is tried in turn; the first one that deserializes as
                // IsSupportedRequest wins, and its DeviceId is returned even if later elements
                // would also match.
                try
                {
                    var serializer = new XmlStringSerializer<IsSupportedRequest>();
                    var data = serializer.Deserialize(element.OuterXml);
                    return data.DeviceId;
                }
                catch
                {
                    Logger.WriteWarning("KvsIsSupported.GetDeviceId: Fail to deserialize");
                    continue;
                }
            }

            // Reached on an empty array or when no element deserializes; GetValue turns this into
            // a false response.
            throw new Exception("KvsIsSupported.GetDeviceId: Cannot deserialize data");
        }

        //!< サポート情報を返却
        private bool IsSupportedDevice(IWiaDevice device)
        {
            // Only USB-connected scanners are supported; ShWiaDevice, the page's device, reports
            // USB or LAN, WSD devices are not supported.
            var isSupported = (device.Connection == WiaConnectionType.USB || device.Connection == WiaConnectionType.UsbOrLan);
            // Clearing the context for an unsupported device makes a later View request return
            // null instead of building a page for it.
            SbmPlugin.Model.Plugin.PluginContext.Current.Device = (isSupported ? device : null);
            return isSupported;
        }

        /// <summary>
        /// レスポンスデータをXML変換する。
        /// </summary>
        /// <param name="isSupported"></param>
        /// <returns></returns>
        private string GetResponse(bool isSupported)
        {
            var response = new IsSupportedResponse();

            response.IsSupported = isSupported;

            var serializer = new XmlStringSerializer<IsSupportedResponse>();
            return serializer.Serialize(response);
        }
        #endregion
    }
}
