namespace EvdaRel.Model.SbmCommon.Interface
{
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// definition/datatype of all scanactions
    /// </summary>
    public interface IScanAction
    {
        /// <summary>
        /// Id of ScanAction.
        /// </summary>
        string ScanActionId { get; }

        /// <summary>
        /// 以param為輸入參數 執行此ScanAction
        /// </summary>
        /// <param name="param">執行所需的參數</param>
        /// <param name="token">CancellationToken.</param>
        /// <returns>A value indicating whether execution succeed.</returns>
        bool Execute(IDictionary<string, object> param, CancellationToken token);
    }
}
