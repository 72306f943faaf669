using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using EvdaRel.Common.Log;
using EvdaRel.Model.Io;
using EvdaRel.Model.Job;

namespace SbmAction.Image.Model
{
    /// <summary>
    /// モデルごとのジョブキュー: ジョブ1件を1ファイルとしてAppDataPath\Job\&lt;model&gt;に置く。
    /// While open it holds a named mutex, so the processes of one model take turns on the queue.
    /// </summary>
    public class ActionJobQueue : IDisposable
    {
        private static readonly string JOB_FOLDER = "Job";
        private static readonly string MUTEX_PREFIX = "SbmAction_JobQueue_";

        /// <summary>
        /// ActionType is written as the ImageActionType name but read as a job file's action name,
        /// so the queue keeps the action in the ActionDevice element alone.
        /// </summary>
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ActionJob), IgnoreActionType());

        private readonly string _folder;
        private Mutex _mutex;

        public ActionJobQueue(string model)
        {
            _folder = Path.Combine(AppDataPath.GetBasePath(), JOB_FOLDER, model);
            Directory.CreateDirectory(_folder);
            _mutex = new Mutex(false, MUTEX_PREFIX + model);
            try
            {
                _mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                Logger.WriteWarning("ActionJobQueue: Abandoned mutex");
            }
        }

        public void Enqueue(ActionJob job)
        {
            // Names sort in the order of arrival.
            string file = Path.Combine(_folder, DateTime.Now.ToString("yyyyMMddHHmmssfffffff") + "_" + Guid.NewGuid().ToString("N") + ".xml");
            using (var stream = File.Create(file))
            {
                _serializer.Serialize(stream, job);
            }
        }

        /// <summary>
        /// The oldest job, taken off the queue; null when the queue is empty.
        /// </summary>
        public ActionJob Dequeue()
        {
            string file = Directory.GetFiles(_folder, "*.xml").OrderBy(x => x, StringComparer.Ordinal).FirstOrDefault();
            if (file == null)
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(file))
                {
                    return (ActionJob)_serializer.Deserialize(stream);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Dispose();
                _mutex = null;
            }
        }

        private static XmlAttributeOverrides IgnoreActionType()
        {
            var overrides = new XmlAttributeOverrides();
            overrides.Add(typeof(ActionJob), "ActionType", new XmlAttributes { XmlIgnore = true });
            return overrides;
        }
    }
}
