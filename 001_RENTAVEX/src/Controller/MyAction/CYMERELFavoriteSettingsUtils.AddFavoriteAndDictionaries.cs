/*
 * Builds a scan favorite as nested dictionaries and commits it to the user profile on the server.
 * AddFirstFavorite creates a new profile entry, and AddNewFavorite adds to an existing one. Both
 * take ScanFavortiteItemSynData, turn it into a tree of Name, SaveTo and Param entries under the
 * key from GetRootKeyAddFavorite, and insert that tree into a ProfileData's DH data object.
 * UpdateUserProfile then serializes the whole DHUserProfile to XML and sends it. Most leaf
 * settings are stored as small dictionaries holding one STR_VALUE entry, and most builders log and
 * swallow exceptions, so a failure can return an empty or partly filled dictionary rather than
 * throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RENTAVEX.Common;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Model.MyObject;
using RENTAVEX.Entity;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Controller.MyAction
{
    public partial class CYMERELFavoriteSettingsUtils
    {
        #region --- Member ---

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Update the favorite By CYMEREL Settings When Set UserProfile Fail.
        /// </summary>
        /// <param name="dataParam">data param</param>
        private void UpFavoriteByCYMERELSettingColorMode(dynamic dataParam)
        {
            try
            {
                // Build a fresh color-mode dictionary from the synced item. If ColorSetting is
                // null, the builder logs the exception and returns an empty dictionary, so the
                // TryGetValue below finds nothing and an existing ColorMode is left as it was.
                IDictionary<string, object> colorMode = this.CreateDictionaryColorMode(this.ScanFavortiteItemSynData.ColorSetting);
                // Without an existing ColorMode the whole dictionary is attached. Otherwise only
                // its Value member is overwritten, so any other members of the existing object are
                // kept.
                if (dataParam.ColorMode == null)
                {
                    dataParam.ColorMode = colorMode;
                }
                else
                {
                    object colorValue;
                    if (colorMode.TryGetValue(TELRORIX.Constant.STR_VALUE, out colorValue))
                    {
                        dataParam.ColorMode.Value = colorValue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller cannot tell whether dataParam was changed.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return;
        }

        /// <summary>
        /// Add new Favorite
        /// </summary>
        /// <param name="profileData">profile Data change</param>       
        private bool AddNewFavorite(ProfileData profileData)
        {
            // Returns true only when the dictionary was built and the commit was accepted. Any
            // exception also yields false.
            bool result = false;

            try
            {
                string rootKey = this.GetRootKeyAddFavorite();
                IDictionary<string, dynamic> dataSave = new Dictionary<string, dynamic>();
                // If the favorite dictionary cannot be built, nothing is inserted and no commit is
                // attempted.
                if (this.CreateDictionaryFavoriteItemData(this.ScanFavortiteItemSynData, ref dataSave, rootKey))
                {
                    // The new favorite goes into the given profileData under rootKey.
                    // UpdateUserProfile serializes this.DHUserProfile, so the insert reaches the
                    // server only if profileData is part of that object graph.
                    profileData.GetDHDataObject().InsertItems(rootKey, dataSave);
                    // The device name is set before the commit so the serialized entry carries the
                    // CYMEREL favorite device name.
                    profileData.DHDeviceName = TELRORIX.Constant.CYMEREL_FAVORITE_DH_DEVICE_NAME;
                    result = this.UpdateUserProfile();
                }
            }
            catch (Exception ex)
            {
                result = false;
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return result;
        }        

        /// <summary>
        /// get default save to destination
        /// </summary>
        /// <param name="rootKey">the rootKey add favorite</param>
        /// <returns>default favorite</returns>
        public static List<ItemService> GetDefaultSaveTo(string rootKey)
        {
            // Returns a one-item list holding a default destination. Email-me and vCard roots
            // default to the email service, and every other root defaults to a local folder.
            ItemService defaultFavorite = new ItemService();
            if (rootKey == TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD || rootKey == TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME)
            {
                defaultFavorite.Name = TELRORIX.Constant.SERVER_NAME_EMAIL_ME;
                // The email default points at a fixed root container id. CreateDictionaryCYMEREL
                // passes this id through ConvertContainerInfoToCymerel, together with the name and
                // path.
                defaultFavorite.PathId = "CYMEREL_ROOT_CONTAINER";
                // A ServiceId other than "0" makes CreateDictionaryGoupSaveTo build a CYMEREL
                // location for this entry.
                defaultFavorite.ServiceId = AppSettings.CreateInstance().ScanEmailLink;
                defaultFavorite.Subject = "";
            }
            else
            {
                // The local default is DEFAULT_FOLDER inside the current user's Pictures folder.
                string folerImage = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                defaultFavorite.Name = TELRORIX.Constant.SERVICE_LOCAL;
                // A ServiceId of "0" is what CreateDictionaryGoupSaveTo uses to pick the
                // PCorNetwork location instead of CYMEREL.
                defaultFavorite.ServiceId = "0";
                defaultFavorite.PathName = Path.Combine(folerImage, TELRORIX.Constant.DEFAULT_FOLDER);
                defaultFavorite.Subject = "";
            }
          
            // Callers index [0] of this list, so it must keep exactly one element.
            return new List<ItemService>() { defaultFavorite };
        }

        /// <summary>
        /// Add first favorite
        /// </summary>
        /// <returns>true: Add success</returns>
        private bool AddFirstFavorite()
        {
            // Stays false if the dictionary cannot be built, if the commit fails, or if an
            // exception is thrown.
            bool result = false;

            try
            {
                TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/AddFirstFavorite: Create new CYMEREL favorite settings DHDeviceName=" + TELRORIX.Constant.CYMEREL_FAVORITE_DH_DEVICE_NAME);
                // Creates a new profile entry seeded with the root data constant. GetDHDataObject
                // then gives the object that receives the favorite under rootKey.
                ProfileData cymerelProfileData = new ProfileData();
                cymerelProfileData.DHDeviceName = TELRORIX.Constant.CYMEREL_FAVORITE_DH_DEVICE_NAME;
                cymerelProfileData.DHData = TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_DATA;

                IDictionary<string, dynamic> dataSave = new Dictionary<string, dynamic>();
                string rootKey = this.GetRootKeyAddFavorite();
                // The profile entry is added to DHUserProfile only when the favorite dictionary
                // was built. A failed build leaves the in-memory profile unchanged.
                if (this.CreateDictionaryFavoriteItemData(this.ScanFavortiteItemSynData, ref dataSave, rootKey))
                {
                    TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/AddFirstFavorite: Add favorite settings");
                    cymerelProfileData.GetDHDataObject().InsertItems(rootKey, dataSave);
                    // This must happen before UpdateUserProfile, because the commit serializes
                    // DHUserProfile.DHProfileData. The entry stays in the list even when the
                    // commit returns false.
                    this.DHUserProfile.DHProfileData.Add(cymerelProfileData);
                    result = this.UpdateUserProfile();
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Update user profile.
        /// </summary>
        /// <returns>the result of UpdateUserProfile</returns>
        private bool UpdateUserProfile()
        {
            // Serializes the whole DHUserProfile to XML and posts it. Returns true only when
            // SetUserProfile reports 0.
            TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/UpdateUserProfile: Start");
            MemoryStream output = null;
            StreamReader reader = null;
            bool result = false;
            try
            {
                string xmltext = string.Empty;
                // The output is UTF-8, unindented, and starts with an XML declaration.
                XmlWriterSettings settings = new XmlWriterSettings()
                {
                    Indent = false,
                    OmitXmlDeclaration = false,
                    Encoding = Encoding.UTF8
                };

                // Serialize UserProfile to string.
                output = new MemoryStream();
                using (XmlWriter xw = XmlWriter.Create(output, settings))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                    // writing its default xsi and xsd namespace declarations on the root element.
                    ns.Add(string.Empty, string.Empty);
                    System.Xml.Serialization.XmlSerializer xser = new System.Xml.Serialization.XmlSerializer(typeof(UserProfile));
                    xser.Serialize(xw, this.DHUserProfile, ns);
                    // The stream is rewound so the reader returns the serialized text from its
                    // first byte.
                    output.Position = 0;
                    reader = new StreamReader(output);
                    xmltext = reader.ReadToEnd();
                }

                // The profile is sent to the URL built by DocHubManagerCtrl. A numeric status of 0
                // counts as success, and any other value leaves result false.
                string url = DocHubManagerCtrl.CreateSetUserProfilesUrl();
                TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/UpdateUserProfile: Commit UserProfile");
                if ((int)DocHubManagerCtrl.SetUserProfile(url, xmltext) == 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // A serialization or network exception is logged, and the method returns false.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
            finally
            {
                // The streams are disposed in finally, so they are released on both the success
                // and the failure path. Disposing the MemoryStream twice through the reader is
                // harmless.
                if (output != null)
                {
                    output.Dispose();
                }

                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/UpdateUserProfile: Commit result=" + result);
            return result;
        }

        /// <summary>
        /// Create a "data" for call "InsertItems" function
        /// </summary>
        /// <param name="scanFavortiteItem">info of favorite</param>      
        /// <param name="data">the dictionary to fill</param>
        /// <param name="rootKey">the favorite rootKey</param>
        /// <returns>return true when successfully, otherwise return false</returns>
        public bool CreateDictionaryFavoriteItemData(ScanFavortiteItem scanFavortiteItem, ref IDictionary<string, dynamic> data, string rootKey)
        {
            // Starts as true and turns false only when an exception occurs. Entries added before
            // the exception stay in data.
            bool result = true;
            try
            {
                TELRORIX.Common.LogCtrl.WritelogInfo("CYMERELFavoriteSettingsUtils/CreateDictionaryFavoriteItemData: Create  favorite settings ScanSettingName=" + scanFavortiteItem.ScanSettingName);
                // Key order is Name, then SaveTo, then Param. data is expected to be empty, since
                // Add throws on a duplicate key.
                data.Add(TELRORIX.Constant.STR_NAME, scanFavortiteItem.ScanSettingName);
                // Only email-me and vCard roots take the fixed email destination. Every other root
                // uses the item's own save list.
                if (rootKey != TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME && rootKey != TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD)
                {
                    // The emptiness check reads this.ScanFavortiteItemSynData, while the else
                    // branch reads the parameter. AddNewFavorite and AddFirstFavorite both pass
                    // that same object. A null ServiceSaveFile throws here, which makes the method
                    // return false.
                    if (this.ScanFavortiteItemSynData.ServiceSaveFile.Count == 0)
                    {
                        // With no destinations chosen, SaveTo holds the local Pictures default
                        // from GetDefaultSaveTo.
                        data[TELRORIX.Constant.STR_SAVE_TO] = this.CreateDictionaryGoupSaveTo(GetDefaultSaveTo(rootKey));
                    }
                    else
                    {
                        data.Add(TELRORIX.Constant.STR_SAVE_TO, this.CreateDictionaryGoupSaveTo(scanFavortiteItem.ServiceSaveFile));
                    }
                }
                else
                {
                    // Email roots always start from the single email default. Only its Subject is
                    // taken from the item.
                    List<ItemService> itemService = GetDefaultSaveTo(rootKey);
                    if (scanFavortiteItem.ServiceSaveFile != null)
                    {
                        // The subject comes from the first save entry whose ServiceId equals the
                        // configured email link. When no entry matches, the subject is empty.
                        ItemService itemCheckCYMEREL = scanFavortiteItem.ServiceSaveFile.FirstOrDefault(x => x.ServiceId == AppSettings.CreateInstance().ScanEmailLink);
                        itemService[0].Subject = (itemCheckCYMEREL != null) ? itemCheckCYMEREL.Subject : "";
                    }

                    data.Add(TELRORIX.Constant.STR_SAVE_TO, this.CreateDictionaryGoupSaveTo(itemService));
                }

                // Param is built last. Its builders catch their own errors, so a bad setting
                // usually gives a partial Param rather than a false result.
                data.Add(TELRORIX.Constant.STR_PARAM, this.CreateDictionaryGoupParam(scanFavortiteItem));
            }
            catch (Exception ex)
            {
                result = false;
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Create a dictionary for ItemService
        /// </summary>
        /// <param name="listItemService">list of ItemService</param>
        /// <returns>Dictionary of save to</returns>
        private ArrayList CreateDictionaryGoupSaveTo(List<ItemService> listItemService)
        {
            // Returns one dictionary per destination, in the comparator's order. On an exception
            // the entries built so far are returned.
            ArrayList result = new ArrayList();

            try
            {
                // Sorts the caller's list in place, so the order of ServiceSaveFile changes as a
                // side effect.
                listItemService.Sort(new SaveItemComparatorItemService());
                foreach (var item in listItemService)
                {
                    Dictionary<string, object> valueInfo = new Dictionary<string, object>();
                    // Local destinations store only the folder path. All other destinations store
                    // cloud name, service id and container details under the CYMEREL key.
                    if (item.ServiceId.Equals("0"))
                    {                        
                        // Location is stored as a {Value: "PCorNetwork"} dictionary, and the
                        // sibling key with the same name holds the file path.
                        valueInfo.Add(TELRORIX.Constant.STR_LOCATION, this.CreateDictionaryValueAttribute("PCorNetwork"));                        
                        valueInfo.Add("PCorNetwork", this.CreateDictionaryPCOrNetwork(item.PathName));
                    }
                    else
                    {                        
                        // Any ServiceId other than "0", including the email default, is written as
                        // a CYMEREL location with cloud details.
                        valueInfo.Add(TELRORIX.Constant.STR_LOCATION, this.CreateDictionaryValueAttribute("CYMEREL"));                        
                        valueInfo.Add(TELRORIX.Constant.STR_CYMEREL, this.CreateDictionaryCYMEREL(item));
                    }

                    // Every destination gets a Subject entry, even when it is an empty string.
                    valueInfo.Add(TELRORIX.Constant.STR_SUBJECT, item.Subject);                  
                    result.Add(valueInfo);
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Create a dictionary of CYMEREL
        /// </summary>
        /// <param name="itemService">itemServie</param>
        /// <returns>Dictionary of CYMEREL</returns>
        private IDictionary<string, object> CreateDictionaryCYMEREL(ItemService itemService)
        {
            // Filled by ConvertContainerInfoToCymerel from the item's PathId, PathName and Name.
            string containerID;
            string containerPath;
            // The container id and path come from ConvertContainerInfoToCymerel, not directly from the
            // item's PathId and PathName.
            ConvertContainerInfoToCymerel(out containerID, out containerPath, itemService.PathId, itemService.PathName, itemService.Name);

            // "CYMEREL" data
            IDictionary<string, object> cymerel = new Dictionary<string, object>();
            // Produces four keys: cloud name, service id, container path and container id. The
            // cloud name and service id are copied from the item unchanged.
            cymerel.Add(TELRORIX.Constant.STR_CLOUD_NAME, itemService.Name);
            cymerel.Add(TELRORIX.Constant.STR_SERVICE_ID, itemService.ServiceId);
            cymerel.Add(TELRORIX.Constant.STR_CONTAINER_PATH, containerPath);
            cymerel.Add(TELRORIX.Constant.STR_CONTAINER_ID, containerID);           
            return cymerel;
        }

        /// <summary>
        /// Create a dictionary for PCOrNetwork
        /// </summary>
        /// <param name="value">value of item</param>        
        /// <returns>IDictionary PCOrNetwork</returns>
        private IDictionary<string, object> CreateDictionaryPCOrNetwork(string value)
        {
            IDictionary<string, object> pocNetwork = new Dictionary<string, object>();
            // The path is stored as given. A null path is stored as null rather than rejected.
            pocNetwork.Add(TELRORIX.Constant.STR_FILE_PATH, value);
            return pocNetwork;
        }

        /// <summary>
        /// Create a dictionary for param group
        /// </summary>
        /// <param name="scanFavortiteItem">info of favorite</param>              
        /// <returns>IDictionary param group</returns>
        private IDictionary<string, object> CreateDictionaryGoupParam(ScanFavortiteItem scanFavortiteItem)
        {           
            // Collects up to ten settings, each under its own key. If one builder throws, the
            // entries already added are kept and the later ones are missing.
            IDictionary<string, object> param = new Dictionary<string, object>();
            try
            {
                // "INPUT_SOURCE" data
                param.Add(TELRORIX.Constant.STR_INPUT_SOURCE, this.CreateDictionaryGoupInputSource(scanFavortiteItem));

                // "COLOR_MODE" data              
                param.Add(TELRORIX.Constant.STR_COLOR_MODE, this.CreateDictionaryColorMode(scanFavortiteItem.ColorSetting));
               
                // "RESOLUTION" data
                uint resoluionValue = 0;
                // A missing, empty, negative or non-numeric resolution falls back to the Dpi_300
                // constant parsed as an unsigned integer.
                if (!uint.TryParse(scanFavortiteItem.Resolution, out resoluionValue))
                {
                    resoluionValue = uint.Parse(TELRORIX.Constant.Dpi_300);
                }

                param.Add(TELRORIX.Constant.STR_RESOLUTION, this.CreateDictionaryValueAttribute(resoluionValue));
                
                // "DENSITY" data
                int densityValue = TELRORIX.Constant.DEFAULT_SCAN_PROPER_BRIGHTNESS;
                int.TryParse(scanFavortiteItem.Brightness, out densityValue);
                // The stored density is the negated brightness. For example, a brightness of "3"
                // is stored as -3, and "-2" is stored as 2.
                param.Add(TELRORIX.Constant.STR_DENSITY, this.CreateDictionaryValueAttribute(densityValue * -1));
               
                // "CONTRAST" data
                int contrastValue = TELRORIX.Constant.DEFAULT_SCAN_PROPER_CONTRAST;
                int.TryParse(scanFavortiteItem.Contrast, out contrastValue);               
                // Contrast is stored with its sign unchanged, unlike density.
                param.Add(TELRORIX.Constant.STR_CONTRAST, this.CreateDictionaryValueAttribute(contrastValue));
               
                // "ORIGINAL_SIZE" data
                param.Add(TELRORIX.Constant.STR_ORIGINAL_SIZE, this.CreateDictionaryOriginalSize(scanFavortiteItem.DocumentSize));

                // "FILE_FORMAT" data  
                param.Add(TELRORIX.Constant.STR_FILE_FORMAT, this.CreateDictionaryGoupFileFormat(scanFavortiteItem));

                // "OCR_LANGUAGE" data
                param.Add(TELRORIX.Constant.STR_OCR_LANGUAGE, this.CreateDictionaryValueAttribute(scanFavortiteItem.OCRLanguage));

                // "BLANK_PAGE" data    
                param.Add(TELRORIX.Constant.STR_BLANK_PAGE, this.CreateDictionaryBlankPageOrEnhancement(scanFavortiteItem.BlankPageRemovable));                        

                // "ENHANCEMENT" data         
                param.Add(TELRORIX.Constant.STR_ENHANCEMENT, this.CreateDictionaryBlankPageOrEnhancement(scanFavortiteItem.ImageEnhancement));   
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return param;
        }

        /// <summary>
        ///  Create a dictionary for param group BLANK_PAGE or Enhancement
        /// </summary>
        /// <param name="inputValue">the input value</param>
        /// <returns>IDictionary blank page or enhancement</returns>
        private IDictionary<string, object> CreateDictionaryBlankPageOrEnhancement(string inputValue)
        {
            // Returns {Value: STR_VALUE_ON} only when the input equals ON exactly. Any other value
            // gives OFF, and a null input gives an empty dictionary.
            IDictionary<string, object> param = new Dictionary<string, object>();
            try
            {
                
                if (inputValue.Equals(TELRORIX.Constant.ON))
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, TELRORIX.Constant.STR_VALUE_ON, ref param);
                }
                else
                {                    
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, TELRORIX.Constant.STR_VALUE_OFF, ref param);                    
                }                
            }
            catch (Exception ex)
            {
               TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return param;
        }

        /// <summary>
        /// Create dictionary goup file format
        /// </summary>
        /// <param name="scanFavortiteItem">info of favorite</param>
        /// <returns>IDictionary goup file format</returns>
        private IDictionary<string, object> CreateDictionaryGoupFileFormat(ScanFavortiteItem scanFavortiteItem)
        {
            // Holds the format value and, when present, a nested PDF password entry.
            IDictionary<string, object> fileFormat = new Dictionary<string, object>();
            try
            {
                // A non-empty OCR file type takes priority over every other format rule and is
                // stored unchanged.
                if (!string.IsNullOrEmpty(scanFavortiteItem.FileTypeOCR))
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, scanFavortiteItem.FileTypeOCR, ref fileFormat);
                }
                else if (scanFavortiteItem.IsSaveEachFile.Equals(TELRORIX.Constant.ON))
                {
                    if (scanFavortiteItem.FileType.Equals(TELRORIX.Constant.PDF))
                    {
                        this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, "MultiPagePDF", ref fileFormat);
                    }
                    else if (scanFavortiteItem.FileType.Equals(TELRORIX.Constant.TIFF))
                    {
                        this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, "MultiPageTiff", ref fileFormat);
                    }
                    else if (TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_MAPPING_FILE_FORMAT.Keys.Contains(scanFavortiteItem.FileType))
                    {
                        this.CreateDictionaryAttribute(
                            TELRORIX.Constant.STR_VALUE,
                            TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_MAPPING_FILE_FORMAT[scanFavortiteItem.FileType],
                            ref fileFormat);
                    }
                }
                else
                {
                    // Here the table is indexed directly, so an unmapped FileType throws
                    // KeyNotFoundException. The dictionary then comes back empty, and the password
                    // entry is skipped as well.
                    this.CreateDictionaryAttribute(
                            TELRORIX.Constant.STR_VALUE,
                            TELRORIX.Constant.CYMEREL_FAVORITE_SETTINGS_MAPPING_FILE_FORMAT[scanFavortiteItem.FileType],
                            ref fileFormat);
                }

                // The password is nested as {Value: password} under STR_PDF_PASS. It is added only
                // when it is non-empty.
                if (!string.IsNullOrEmpty(scanFavortiteItem.PDFPassword))
                {
                    this.CreateDictionaryAttribute(
                        TELRORIX.Constant.STR_PDF_PASS,
                        this.CreateDictionaryValueAttribute(scanFavortiteItem.PDFPassword),
                        ref fileFormat);
                }                  
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return fileFormat;
        }

        /// <summary>
        /// Create dictionary group original size
        /// </summary>
        /// <param name="inputValue">the input value</param>
        /// <returns>IDictionary group original size</returns>
        private IDictionary<string, object> CreateDictionaryOriginalSize(string inputValue)
        {
            IDictionary<string, object> originalSize = new Dictionary<string, object>();
            try
            {
                // Only the legal page size is renamed, to the LEGAL_14 constant. Every other size
                // string is stored as given.
                if (inputValue.Equals(TELRORIX.Constant.PAGESIZE_LEGAL))
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, TELRORIX.Constant.PAGESIZE_LEGAL_14, ref originalSize);
                }
                else
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, inputValue, ref originalSize);
                }                
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
            
            return originalSize;
        }

        /// <summary>
        /// Create dictionary group color mode
        /// </summary>
        /// <param name="inputValue">the input value</param>
        /// <returns>IDictionary color mode</returns>
        private IDictionary<string, object> CreateDictionaryColorMode(string inputValue)
        {
            // "COLOR_MODE" data
            IDictionary<string, object> colorMode = new Dictionary<string, object>();
            // Maps "2" to GrayScale and "4" to BlackWhite. Any other string, including an empty
            // one, becomes FullColor, and a null input gives an empty dictionary.
            try
            {
                // value
                if (inputValue.Equals("2"))
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, "GrayScale", ref colorMode);
                }
                else if (inputValue.Equals("4"))
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, "BlackWhite", ref colorMode);
                }
                else
                {
                    this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, "FullColor", ref colorMode);
                }                
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return colorMode;
        }

        /// <summary>
        ///  Create dictionary group input source
        /// </summary>
        /// <param name="scanFavortiteItem">info of favorite</param>
        /// <returns>IDictionary input source</returns>
        private IDictionary<string, object> CreateDictionaryGoupInputSource(ScanFavortiteItem scanFavortiteItem)
        {
            // Unlike the other builders, this one has no try block. A null KindOfScanner throws to
            // CreateDictionaryGoupParam, which then stops building Param.
            IDictionary<string, object> inputSource = new Dictionary<string, object>();
            string value = string.Empty;
            // "2" selects the platen, which gets no duplex entry. Every other value selects the
            // feeder, and its duplex entry is decided below.
            if (scanFavortiteItem.KindOfScanner.Equals("2"))
            {
                value = "Platen";
                this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, value, ref inputSource);
            }
            else
            {
                value = "ADF";
                this.CreateDictionaryAttribute(TELRORIX.Constant.STR_VALUE, value, ref inputSource);

                // duplex
                if (scanFavortiteItem.KindOfScanner.Equals("1"))
                {
                    // "1" maps to Dup_1_to_1. Any other non-platen value, such as "3" or an empty
                    // string, maps to Dup_2_to_1.
                    this.CreateDictionaryAttribute(
                        TELRORIX.Constant.STR_DUPLEX,
                        this.CreateDictionaryValueAttribute("Dup_1_to_1"),
                        ref inputSource);
                }
                else
                {
                    this.CreateDictionaryAttribute(
                        TELRORIX.Constant.STR_DUPLEX,
                        this.CreateDictionaryValueAttribute("Dup_2_to_1"),
                        ref inputSource);
                }
            }

            return inputSource;
        }

        /// <summary>
        /// create Dictionary Attribute that has 2 level   
        /// </summary>
        /// <param name="key">the key of <<KEY, VALUE>></param>
        /// <param name="value">the VALUE of <<KEY, VALUE>></param>
        /// <param name="data">the Dictionary param</param>
        private void CreateDictionaryAttribute(string key, dynamic value, ref IDictionary<string, object> data)
        {
            // Add throws if the key already exists. Each builder therefore calls this at most once
            // per key on a fresh dictionary.
            data.Add(key, value);           
        }

        /// <summary>
        /// create Dictionary Attribute that has 1 level
        /// </summary>
        ///<param name="value">the VALUE of <<KEY, VALUE>></param>
        /// <returns>a Dictionary Attribute</returns>
        private IDictionary<string,object> CreateDictionaryValueAttribute(dynamic value)
        {
            // Dictionary<string, dynamic> is the same runtime type as Dictionary<string, object>,
            // so it can be returned as IDictionary<string, object>.
            IDictionary<string, object> dataValue = new Dictionary<string, dynamic>();
            try
            {
                // Wraps any value as a one-entry {Value: value} dictionary. This is the leaf shape
                // used for most settings in the tree.
                dataValue.Add(TELRORIX.Constant.STR_VALUE, value);
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }

            return dataValue;
        }
        #endregion
    }
}
