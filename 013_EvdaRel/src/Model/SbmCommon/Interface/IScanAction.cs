using System.Collections.Generic;
using System.Threading;

namespace EvdaRel.Model.SbmCommon.Interface
{
    /// <summary>
    /// Contract for one scan step; the boolean result reports success and the token lets a running
    /// step be cancelled.
    /// </summary>
    public interface IScanAction
    {
        string ScanActionId { get; }
        bool Execute(IDictionary<string, object> param, CancellationToken token);
    }
}
