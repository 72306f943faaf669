/*
 * Builds the list of OCR language choices, each pairing a language id constant with display text
 * looked up through LocalizeHelper. InitData starts an empty list and CreateItemLanguagesData
 * appends the ten languages in a fixed order. Errors are logged rather than thrown. A language
 * whose entry fails is left out while later ones are still added, so the returned list can hold
 * fewer than ten items.
 */
using System.Collections.Generic;
using BRIVANIA.Entity;
using BRIVANIA.Interface;
using System;

namespace BRIVANIA.Common
{
    public class OcrLanguageUtils
    {
        private static OcrLanguageUtils m_instance = null;
        public static OcrLanguageUtils Instance
        {
            // On first access the null-coalescing assignment creates the shared instance and
            // stores it. Every later access returns that same object.
            get { return OcrLanguageUtils.m_instance ?? (OcrLanguageUtils.m_instance = new OcrLanguageUtils()); }
        }

        public IList<IOcrLanguage> InitData()
        {
            IList<IOcrLanguage> dataOcrLanguage = new List<IOcrLanguage>();

            try
            {
                this.CreateItemLanguagesData(ref dataOcrLanguage);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }

            // The list is returned even after a logged exception, so callers may get a partial or
            // empty list, never null.
            return dataOcrLanguage;
        }

        /// <summary>
        /// Returns false after logging if the lookup or Add throws; in that case the language is
        /// not added to the list.
        /// </summary>
        private bool CreateItemLanguageData(string ocrLanguageId, string DisplayNameID, ref IList<IOcrLanguage> dataOcrLanguage)
        {
            bool flag = true;
            OcrLanguage ocrLanguage = new OcrLanguage();

            try
            {
                ocrLanguage.OcrLanguageId = ocrLanguageId;
                ocrLanguage.DisplayName = LocalizeHelper.Content(DisplayNameID);
                dataOcrLanguage.Add(ocrLanguage);
            }
            catch (Exception e)
            {
                flag = false;
                LogCtrl.WritelogError(e);
            }

            return flag;
        }

        /// <summary>
        /// The flag turns false only if an exception escapes this block. Failures inside
        /// CreateItemLanguageData are already caught there, and their return values are not
        /// checked.
        /// </summary>
        private bool CreateItemLanguagesData(ref IList<IOcrLanguage> dataOcrLanguage)
        {
            bool flag = true;

            try
            {
                // Call order sets list order, so the automatic choice is always at index 0,
                // followed by English.
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_AUTO, LocalizeID.IDS_DEFAULT_SCAN_LG_AUTO, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_ENG, LocalizeID.IDS_DEFAULT_SCAN_LG_ENGLISH, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_FRE, LocalizeID.IDS_DEFAULT_SCAN_LG_FRE, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_ITA, LocalizeID.IDS_DEFAULT_SCAN_LG_ITA, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_GER, LocalizeID.IDS_DEFAULT_SCAN_LG_GERMAN, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_SPA, LocalizeID.IDS_DEFAULT_SCAN_LG_SPA, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_DAN, LocalizeID.IDS_DEFAULT_SCAN_LG_DAN, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_NOR, LocalizeID.IDS_DEFAULT_SCAN_LG_NOR, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_DUT, LocalizeID.IDS_DEFAULT_SCAN_LG_DUT, ref dataOcrLanguage);
                this.CreateItemLanguageData(Constants.OCR_LANGUAGE_SWE, LocalizeID.IDS_DEFAULT_SCAN_LG_SWE, ref dataOcrLanguage);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                flag = false;
            }

            return flag;
        }
    }
}
