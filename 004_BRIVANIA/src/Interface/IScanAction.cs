/*
 * Declares a scan action: a string id, plus an Execute call that takes named parameters and a
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace BRIVANIA.Interface
{
    public interface IScanAction
    {
        string ScanActionId { get; }
        bool Execute(IDictionary<string, object> param, CancellationToken token);
    }
}
