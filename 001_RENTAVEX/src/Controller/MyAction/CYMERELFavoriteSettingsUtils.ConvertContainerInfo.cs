using System;
using System.Collections.Generic;
using RENTAVEX.Controller.MyAction;

using RENTAVEX.View;
using TELRORIX.Common;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        /// <summary>共用情報格納機能で利用されるUTP情報(サービス種別、コンテナ情報)より、
        /// UTP情報(renvelinID, renvelinName)を作成する。
        /// CYMERELIdとして正しくない場合はdphID = 送信フォルダ固定値、renvelinName = 送信フォルダ固定値とする
        /// </summary>
        /// <param name="cymerelId">cymerelId(サービス(A or M)+CSB用ID)</param>
        /// <param name="resRenvelinId">renvelinId</param>
        /// <param name="resRenvelinName">renvelinName</param>
        private void ConvertContainerInfoToRenvelin(out string resRenvelinId, out string resRenvelinName, string cymerelId, string cymerelName)
        {
            var defaultRenvelinId = "CYMEREL_ROOT_CONTAINER\\";
            var defaultRenvelinName = "CYMEREL_ROOT_CONTAINER\\";
            try
            {
                if (cymerelId == null || cymerelName == null)
                {
                    // Throwing sends null input through the catch, so it is logged and gets the
                    // same root defaults.
                    throw new ArgumentNullException();
                }
                if (cymerelId.StartsWith("\\"))
                {
                    // For example, cymerelId "\abc" becomes "CYMEREL_ROOT_CONTAINER\abc\".
                    resRenvelinId = "CYMEREL_ROOT_CONTAINER" + cymerelId + "\\";
                    // The first segment of cymerelName is taken as the service name. "Svc\Folder"
                    // gives "CYMEREL_ROOT_CONTAINER\Folder\".
                    string service = cymerelName.Split('\\')[0];
                    resRenvelinName = "CYMEREL_ROOT_CONTAINER" + cymerelName.Substring(service.Length) + "\\";
                }
                else
                {
                    // An id without a leading separator is not treated as a container id, so both
                    // outputs fall back to the root.
                    resRenvelinId = defaultRenvelinId;
                    resRenvelinName = defaultRenvelinName;
                }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                resRenvelinId = defaultRenvelinId;
                resRenvelinName = defaultRenvelinName;
            }
        }
        /// <summary>
        /// UTP情報(renvelinID, renvelinName、サービス種別)より、
        /// 共用情報格納機能で利用されるUTP情報(サービス種別、コンテナ情報)を作成する。
        /// 変換できない場合はcsbId = "" cymerelName =サービス名とする
        /// </summary>
        /// <param name="renvelinId">renvelinId</param>
        /// <param name="renvelinName">renvelinName</param>
        /// <param name="service">service</param>
        /// <param name="resCymerelId">cymerelId(サービス(A or M)+CSB用ID)</param>
        /// <param name="resCymerelName">cymerelName</param>
        private void ConvertContainerInfoToCymerel(out string resCymerelId, out string resCymerelName, string renvelinId, string renvelinName, string service)
        {
            try
            {
                if (renvelinId == null || renvelinName == null || service == null)
                {
                    // A null service reaches the catch too, so resCymerelName can come back null.
                    throw new ArgumentNullException();
                }
                // For example, "CYMEREL_ROOT_CONTAINER\abc\" becomes "\abc".
                string workCymerelId = renvelinId.Replace("CYMEREL_ROOT_CONTAINER", "");
                // Drops the trailing separator that ConvertContainerInfoToRenvelin appends. An empty
                // renvelinId makes Remove throw, so the catch returns "" and the service name.
                resCymerelId = workCymerelId.Remove(workCymerelId.Length - 1);
                string workCymerelName = renvelinName.Replace("CYMEREL_ROOT_CONTAINER", service);
                resCymerelName = workCymerelName.Remove(workCymerelName.Length - 1);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                resCymerelId = "";
                resCymerelName = service;
            }
        }
    }
}
