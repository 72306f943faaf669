/*
 * Holds the job description read from an XML file whose root element is ActionInfo, and keeps the
 * last loaded job in the static Instance. CreateFromFile reads the file without decryption through
 * an XML serializer, stores the result in Instance and returns it. ActionType maps incoming action
 * names onto ImageActionType, and falls back to SettingDefault.ACTION_TYPE for empty or unparsable
 * text.
 */
using EvdaRel.Common.Log;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Io;
using EvdaRel.Model.Io.Service;
using EvdaRel.Model.Job.Data;
using EvdaRel.Model.UserSetting;
using System;
using System.Xml.Serialization;

namespace EvdaRel.Model.Job
{
    [XmlRoot("ActionInfo")]
    public class ActionJob
    {
        /// <summary>
        /// Replaced on every CreateFromFile call, so it holds whichever file was loaded last.
        /// </summary>
        public static ActionJob Instance { get; set; }


        [XmlElement]
        public string DeviceId { get; set; }

        public ImageActionType ActionDevice { get; set; }
        /// <summary>
        /// Reading returns the ImageActionType name, not the TaltaNor name that was written, so
        /// serializing back yields a different string.
        /// </summary>
        public string ActionType {
            get { return ActionDevice.ToString(); }
            set {
                TaltaNor action;
                // Enum.TryParse is case-sensitive here, so "scantofile" fails and takes the
                // default. It also accepts numeric text such as "1".
                if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, out action))
                {
                    Logger.WriteError("ActionUserSetting.Action: Unknown Action. Set Scan to File");
                    ActionDevice = SettingDefault.ACTION_TYPE;
                    return;
                }
                // A TaltaNor value with no case here leaves ActionDevice unchanged, without the
                // error log.
                switch (action)
                {
                    case TaltaNor.ScanToFile: ActionDevice = ImageActionType.ScanToExplorer; break;
                    case TaltaNor.ScanToEmail: ActionDevice = ImageActionType.ScanToEmail; break;
                    case TaltaNor.ScanToImage: ActionDevice = ImageActionType.ScanToImage; break;
                    case TaltaNor.ScanToOcr: ActionDevice = ImageActionType.ScanToRenvelin; break;
                }
            }
        }

        public string BaseFileName { get; set; }


        public FileInfoData SaveFileInfo { get; set; }
        /// <summary>
        /// A public field, so XmlSerializer reads and writes it just like the properties. It starts
        /// as an empty FileInfoData rather than null.
        /// </summary>
        public FileInfoData TemporaryFileInfo = new FileInfoData();



        public static ActionJob CreateFromFile(string filePath)
        {
            // A null or empty path throws before anything is logged or read.
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentException("filePath");

            Logger.WriteInfo("ActionJob.CreateFromFile: Start (filePath = {0})", filePath);
            var serializer = new SerializedFileIo<ActionJob>(filePath) { IsCrypted = false, Serializer = new XmlStreamSerializer<ActionJob>() };
            Instance = serializer.Load();
            return Instance;
        }
    }
}
