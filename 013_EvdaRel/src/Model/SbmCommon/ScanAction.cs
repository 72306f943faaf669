/*
 * Adapts an arbitrary object to IScanAction by forwarding ScanActionId and Execute to it through
 * dynamic binding. A missing member or an incompatible return type therefore shows up only as a
 * runtime binder exception at the time of the call.
 */
using System.Collections.Generic;
using System.Threading;
using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.SbmCommon
{
    public class ScanAction : IScanAction
    {
        private dynamic _entity;

        public ScanAction(dynamic entity)
        {
            _entity = entity;
        }

        public string ScanActionId
        {
            get { return _entity.ScanActionId; }
        }

        public bool Execute(IDictionary<string, object> param, CancellationToken token)
        {
            return _entity.Execute(param, token);
        }
    }
}
