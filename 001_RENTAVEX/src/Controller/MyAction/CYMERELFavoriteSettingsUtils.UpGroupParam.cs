/*
 * Builds or refreshes the Param member of a favorite-settings object. When Param is null, it is
 * replaced with a new group dictionary made from ScanFavortiteItemSynData; otherwise the existing
 * Param goes through ten per-setting update calls in a fixed order.
 */
using System;
using System.Collections.Generic;
using RENTAVEX.Common;
using TELRORIX.Common;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        private void UpFavoriteByCYMERELSettingGroupParam(dynamic cymerelData)
        {
            var fixtureConf = new Dictionary<string, object>();
            // Param is read through dynamic binding, so a binding failure shows up only at run
            // time and is caught below.
            var FavoriteConf = cymerelData.Param;

            try
            {
                if (FavoriteConf == null)
                {
                    // A null Param is replaced whole rather than updated, so none of the
                    // per-setting calls run on this pass.
                    cymerelData.Param = CreateDictionaryGoupParam(ScanFavortiteItemSynData);
                }
                else
                {
                    //输入源	数据输入来源				
                    UpFavoriteByCYMERELSettingInputSource(FavoriteConf);
                    //色彩模式	色彩模式				
                    UpFavoriteByCYMERELSettingColorMode(FavoriteConf);
                    //精度	精度				
                    UpFavoriteByCYMERELSettingResolution(FavoriteConf);
                    //密度	密度				
                    UpFavoriteByCYMERELSettingDensity(FavoriteConf);
                    //对比度	对比度				
                    UpFavoriteByCYMERELSettingContrast(FavoriteConf);
                    //去除多余背景	去除多余背景，如摄像机取景				
                    UpFavoriteByCYMERELSettingOriginalSize(FavoriteConf);
                    //文件格式	文件格式				
                    UpFavoriteByCYMERELSettingFileFormat(FavoriteConf);
                    //识别语言	识别语言				
                    UpFavoriteByCYMERELSettingOCRLanguage(FavoriteConf);
                    //跳过空白页	跳过空白页
                    UpFavoriteByCYMERELSettingBlankPage(FavoriteConf);
                    //增强功能	增强功能
                    UpFavoriteByCYMERELSettingEnhancement(FavoriteConf);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so the caller gets no error, and the
                // setting calls after the failing one are skipped.
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
