/*
 * Comparer for untyped sort lists whose items are nested dictionaries. Each item's location value,
 * plus the service ID for CYMEREL items, decides the order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// This orders save-destination dictionaries by rank: CYMEREL items first, then PCorNetwork items,
    /// then CYMEREL items whose service ID equals ScanEmailLink. An ascending sort therefore puts
    /// e-mail links last.
    /// </summary>
    public class SaveItemComparatorObject : IComparer
    {
        public Int32 Compare(Object x, Object y)
        {
            try
            {
                // An item that is not a Dictionary<string, object> becomes null here and is
                // compared as a null: nulls sort first, and two nulls are equal.
                Dictionary<string, object> itemxS = x as Dictionary<string, object>;
                Dictionary<string, object> itemyS = y as Dictionary<string, object>;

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
                // Reads item[STR_LOCATION][STR_VALUE] as a string. A missing key throws
                // KeyNotFoundException and a nested value that is not a dictionary throws
                // NullReferenceException; both end in the catch below with result 0.
                string propertyx = ((itemxS[TELRORIX.Constant.STR_LOCATION] as Dictionary<string, object>)[TELRORIX.Constant.STR_VALUE]) as String;
                string propertyy = ((itemyS[TELRORIX.Constant.STR_LOCATION] as Dictionary<string, object>)[TELRORIX.Constant.STR_VALUE]) as String;

                if (propertyx == "CYMEREL")
                {
                    // The service ID is read only for CYMEREL items, from
                    // item[STR_CYMEREL][STR_SERVICE_ID]. It is compared with
                    // AppSettings.ScanEmailLink using ordinal string equality.
                    string retEmailx = ((itemxS[TELRORIX.Constant.STR_CYMEREL] as Dictionary<string, object>)[TELRORIX.Constant.STR_SERVICE_ID]) as String;
                    if (retEmailx == TELRORIX.Entity.AppSettings.CreateInstance().ScanEmailLink)
                    {
                        // An x with the e-mail link gives 0 against another e-mail-link item and 1
                        // against anything else.
                        if (propertyy == "CYMEREL")
                        {
                            string retEmaily = ((itemyS[TELRORIX.Constant.STR_CYMEREL] as Dictionary<string, object>)[TELRORIX.Constant.STR_SERVICE_ID]) as String;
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
                        // A CYMEREL x without the link gives -1 against an e-mail-link y, 0
                        // against a CYMEREL y without the link, and -1 against any non-CYMEREL y.
                        if (propertyy == "CYMEREL")
                        {
                            string retEmaily = ((itemyS[TELRORIX.Constant.STR_CYMEREL] as Dictionary<string, object>)[TELRORIX.Constant.STR_SERVICE_ID]) as String;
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
                        // A PCorNetwork x gives -1 against an e-mail-link y, 1 against a plain
                        // CYMEREL y, and 0 otherwise. Example: a PCorNetwork x against a CYMEREL y
                        // whose service ID is not the link gives 1, so y sorts first.
                        if (propertyy == "CYMEREL")
                        {
                            string retEmaily = ((itemyS[TELRORIX.Constant.STR_CYMEREL] as Dictionary<string, object>)[TELRORIX.Constant.STR_SERVICE_ID]) as String;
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
                        // Any other location value for x, including null, compares equal to every
                        // y.
                        return 0;
                    }
                }
            }

            catch (Exception ex)
            {
                // Lookup errors are logged and reported as 0 instead of being thrown to the sort.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
                return 0;
            }
        }
    }
}
