/*
 * Compares ItemService entries for sorting. The order depends on whether each entry is local and
 * whether its service ID matches the configured scan e-mail link. Any exception is logged and the
 * comparison returns 0, so the sort continues.
 */
using System;
using System.Collections.Generic;
using RENTAVEX.Entity;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// This uses the same ranking as SaveItemComparatorObject, applied to ItemService. A name equal
    /// to SERVICE_LOCAL counts as PCorNetwork, and every other name counts as CYMEREL.
    /// </summary>
    public class SaveItemComparatorItemService : IComparer<ItemService>
    {
        public Int32 Compare(ItemService x, ItemService y)
        {
            try
            {
                ItemService itemxS = x;
                ItemService itemyS = y;

                // Nulls sort before any item, and two nulls are equal.
                if (itemxS == null)
                {
                    if (itemyS == null)
                        return 0;
                    else
                        return -1;
                }
                else
                {
                    if (itemyS == null)
                    {
                        return 1;
                    }
                }
                // Only these two labels can arise here, because every name other than
                // SERVICE_LOCAL maps to CYMEREL.
                string propertyx = (itemxS.Name == TELRORIX.Constant.SERVICE_LOCAL) ? "PCorNetwork" : "CYMEREL";
                string propertyy = (itemyS.Name == TELRORIX.Constant.SERVICE_LOCAL) ? "PCorNetwork" : "CYMEREL";

                if (propertyx == "CYMEREL")
                {
                    // ServiceId is compared with AppSettings.ScanEmailLink using ordinal string
                    // equality, with the setting read again on each comparison.
                    string retEmailx = itemxS.ServiceId;
                    if (retEmailx == TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink)
                    {
                        // A non-local x carrying the e-mail link equals another such item and is
                        // greater than everything else, so it sorts after them.
                        if (propertyy == "CYMEREL")
                        {
                            string retEmaily = itemyS.ServiceId;
                            if (retEmaily == TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink)
                            {
                                return 0;
                            }
                            else
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        // A non-local x without the link is less than an e-mail-link y and less
                        // than a local y. It equals another non-local item without the link.
                        if (propertyy == "CYMEREL")
                        {
                            string retEmaily = itemyS.ServiceId;
                            if (retEmaily == TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink)
                            {
                                return -1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
                else
                {
                    if (propertyx == "PCorNetwork")
                    {
                        // A local x is less than an e-mail-link y, greater than a non-local y
                        // without the link, and equal to another local item. Example: local x
                        // against non-local y whose ServiceId differs from ScanEmailLink returns
                        // 1, so y sorts first.
                        if (propertyy == "CYMEREL")
                        {
                            string retEmaily = itemyS.ServiceId;
                            if (retEmaily == TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink)
                            {
                                return -1;
                            }
                            else
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            catch (Exception ex)
            {
                // Any exception is logged and treated as equality, so the sort is not interrupted.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return 0;
            }
        }
    }
}
