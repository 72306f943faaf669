/*
 * Merges the service's save-file list into the dynamic settings object's SaveTo group, then sorts
 * that group. A missing group is built from the service list; an existing one has each item
 * updated, then gets the unsynced service items, or defaults for root when the service list is
 * empty. Errors are logged rather than thrown.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;

#endregion

namespace RENTAVEX.Controller.MyAction
{
	public partial class CYMERELFavoriteSettingsUtils
	{
		private void UpFavoriteByCYMERELSettingGroupSaveTo(dynamic cymerelData, string root)
		{
			try
			{
				var saveTo = cymerelData.SaveTo;
				//create new GroupSaveTo
				if (saveTo == null)
				{
					cymerelData.SaveTo = CreateDictionaryGoupSaveTo(ScanFavortiteItemSynData.ServiceSaveFile);
				}
				else
				{
					//Update existing save items
					foreach (dynamic saveItem in (IEnumerable) saveTo)
						UpFavoriteByCYMERELSettingSaveToItem(saveItem, cymerelData);

					//Has listSave
					if (ScanFavortiteItemSynData.ServiceSaveFile.Count > 0)
					{
						// Only items with GetIsSyn() false count as new.
						var list = ScanFavortiteItemSynData.ServiceSaveFile.Where(o => !o.GetIsSyn()).ToList();

						//Has new save items
						if (list.Count > 0)
						{
							cymerelData.InsertItems(Constant.STR_SAVE_TO, CreateDictionaryGoupSaveTo(list));
						}
					}
					//Has not listSave
					else
					{
						// An empty service list falls back to defaults derived from root.
						cymerelData.InsertItems(Constant.STR_SAVE_TO, CreateDictionaryGoupSaveTo(GetDefaultSaveTo(root)));
					}
				}
				try
				{
					var dic = cymerelData.ToDictionary() as IDictionary<String, Object>;
					// If the entry is not an ArrayList, the cast gives null and Sort throws, which
					// the inner catch logs.
					var arrSaveTo = dic[Constant.STR_SAVE_TO] as ArrayList;
					arrSaveTo.Sort(new SaveItemComparatorObject());
				}
				catch (Exception ex)
				{
					LogCtrl.WritelogError(ex);
				}
			}
			catch (Exception ex)
			{
				LogCtrl.WritelogError(ex);
			}
		}
	}
}
