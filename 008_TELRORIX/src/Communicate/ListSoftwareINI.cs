/*
 * Keeps a list of SoftwareINI items and one selected item, and copies the selected item's values
 * into this object's own fields so they can be read through its properties. Each lowercase
 * property wraps a public capitalized field and writes through SetProperty, inherited from
 * PropertyChangeBase. Add replaces the list with a copy that holds one more element. Clear empties
 * the list and resets the selected item, and the Current setter copies a given item into both the
 * selected instance and the copied fields. These three paths take the same private lock, so they
 * never interleave with each other, but the ListSoftware getter and direct field access take no
 * lock.
 */
using System.Collections.Generic;
using TELRORIX.Entity;


namespace TELRORIX.Communicate
{
    public class ListSoftwareINI : PropertyChangeBase
    {
        public List<SoftwareINI> ListSoftware
        {
            // Returns the live list reference without locking. Add swaps in a new list, so a
            // reference kept from here never gains items added later. Clear, on the other hand,
            // empties that same old instance.
            get { return this._lstSoftwareINI; }
        }
        /// <summary>
        /// Public, so outside code can assign or mutate it directly and bypass both the lock and
        /// SetProperty. Inside this class the list is only replaced, never appended to, except that
        /// Clear empties the old instance first.
        /// </summary>
        public List<SoftwareINI> _lstSoftwareINI = new List<SoftwareINI>();
        /// <summary>
        /// A single instance that the Current setter and Clear overwrite field by field instead of
        /// replacing, so anyone holding this reference sees those changes.
        /// </summary>
        public SoftwareINI current = new SoftwareINI();
        /// <summary>
        /// Guards Clear, Add and the Current setter. Because it is private, no outside code can
        /// take it.
        /// </summary>
        private readonly object _lockSoftwareINI = new object();
        /// <summary>
        /// Backing fields for the lowercase properties below. Assigning them directly skips
        /// SetProperty.
        /// </summary>
        public string Name;
        public string CurrentVersion;
        public string LastestVersion;
        public string Http;
        public string File;
        public string Verify;
        public string RealeaseNotes;
        public string ListExcludeVersion;
        public string SoftwareStatusDownLoad;
        public string PathEXE;
        public bool IsNeedUpdate;
        public string VisibleVersion;         //hien thi phien ban hien tai
        public string VisibleProgressRing;    //hien thi processRing 
        public string ImgPath;
        public string VisibleImgResult;
        public string CurrentVersionText;
        public string UpdateVersionText;
        public string CheckBoxEnable;
        public string VisibleVersionUpdate;

        /// <summary>
        /// Each property of this form reads its capitalized field and writes through SetProperty,
        /// passing that field by reference.
        /// </summary>
        public string name
        {
            get
            { return Name; }
            set { SetProperty(ref Name, value); }
        }
        public string ErrorItem;
        public string VisibleTextError;
        public string currentVersion
        {
            get
            { return CurrentVersion; }
            set { SetProperty(ref CurrentVersion, value); }
        }

        public string lastestVersion
        {
            get
            { return LastestVersion; }
            set { SetProperty(ref LastestVersion, value); }
        }

        public string http
        {
            get
            { return Http; }
            set { SetProperty(ref Http, value); }
        }

        public string file
        {
            get
            { return File; }
            set { SetProperty(ref File, value); }
        }

        public string verify
        {
            get
            { return Verify; }
            set { SetProperty(ref Verify, value); }
        }

        public string realeaseNotes
        {
            get
            { return RealeaseNotes; }
            set { SetProperty(ref RealeaseNotes, value); }
        }

        public string listExcludeVersion
        {
            get
            { return ListExcludeVersion; }
            set { SetProperty(ref ListExcludeVersion, value); }
        }

        public string softwareStatusDownLoad
        {
            get
            { return SoftwareStatusDownLoad; }
            set { SetProperty(ref SoftwareStatusDownLoad, value); }
        }

        public string pathEXE
        {
            get
            { return PathEXE; }
            set { SetProperty(ref PathEXE, value); }
        }

        public bool isNeedUpdate
        {
            get
            { return IsNeedUpdate; }
            set { SetProperty(ref IsNeedUpdate, value); }
        }

        public string visibleVersion
        {
            get
            { return VisibleVersion; }
            set { SetProperty(ref VisibleVersion, value); }
        }

        public string visibleProgressRing
        {
            get
            { return VisibleProgressRing; }
            set { SetProperty(ref VisibleProgressRing, value); }
        }

        public string imgPath
        {
            get
            { return ImgPath; }
            set { SetProperty(ref ImgPath, value); }
        }

        public string visibleImgResult
        {
            get
            { return VisibleImgResult; }
            set { SetProperty(ref VisibleImgResult, value); }
        }

        public string currentVersionText
        {
            get
            { return CurrentVersionText; }
            set { SetProperty(ref CurrentVersionText, value); }
        }

        public string updateVersionText
        {
            get
            { return UpdateVersionText; }
            set { SetProperty(ref UpdateVersionText, value); }
        }

        public string checkBoxEnable
        {
            get
            { return CheckBoxEnable; }
            set { SetProperty(ref CheckBoxEnable, value); }
        }
        public string visibleVersionUpdate
        {
            get
            {
                return VisibleVersionUpdate;
            }
            set { SetProperty(ref VisibleVersionUpdate, value); }
        }
        public string errorItem
        {
            get { return ErrorItem; }
            set { SetProperty(ref ErrorItem, value); }
        }
        public string visibleTextError
        {
            get { return VisibleTextError; }
            set { SetProperty(ref VisibleTextError, value); }
        }
        public void Clear()
        {
            // Only the current item is reset here. This object's copied fields, such as Name and
            // Http, keep their last values until the Current setter runs again.
            lock (this._lockSoftwareINI)
            {
                //set item empty
                this.current.name = string.Empty;
                this.current.http = string.Empty;
                this.current.file = string.Empty;
                this.current.verify = string.Empty;
                this.current.realeaseNotes = string.Empty;
                this.current.listExcludeVersion = string.Empty;
                this.current.softwareStatusDownLoad = string.Empty;
                this.current.pathEXE = string.Empty;
                this.current.isNeedUpdate = false;
                // Visibility-style fields go back to "Collapsed" rather than empty, while text and
                // path fields become empty and isNeedUpdate becomes false.
                this.current.visibleVersion = "Collapsed";
                this.current.visibleProgressRing = "Collapsed";
                this.current.imgPath = string.Empty;
                this.current.visibleImgResult = "Collapsed";
                this.current.currentVersionText = string.Empty;
                this.current.updateVersionText = string.Empty;
                this.current.checkBoxEnable = string.Empty;
                this.current.VisibleVersionUpdate = "Collapsed";
                this.current.errorItem = string.Empty;
                this.current.visibleTextError = "Collapsed";

                // tao moi list
                List<SoftwareINI> lsttemp = new List<SoftwareINI>();
                this._lstSoftwareINI.Clear();
                // The old list is emptied before the swap, so any code still holding the previous
                // list instance sees it as empty too. The field then points to a fresh list.
                SetProperty(ref _lstSoftwareINI, lsttemp);
            }
        }
        public void Add(SoftwareINI temp)
        {
            lock (this._lockSoftwareINI)
            {
                // Copy-on-write: the existing elements go into a new list and temp is appended
                // there. Example: with two items held, the field ends up pointing at a new
                // three-item list, while the old two-item list stays unchanged for anyone still
                // reading it.
                List<SoftwareINI> lsttemp = new List<SoftwareINI>();
                // If the public field was set to null from outside, the new list starts empty and
                // ends up holding only temp.
                if (this._lstSoftwareINI != null)
                {
                    lsttemp.AddRange(this._lstSoftwareINI);
                }
                // There is no duplicate check, so adding the same instance twice stores it twice,
                // and a null temp is stored as it is.
                lsttemp.Add(temp);
                SetProperty(ref _lstSoftwareINI, lsttemp);
            }
        }
        public SoftwareINI Current
        {
            set
            {
                // value must not be null, because every copy below dereferences it. A null
                // assignment throws NullReferenceException partway through, and the lock statement
                // still releases the lock.
                lock (this._lockSoftwareINI)
                {
                    List<SoftwareINI> lsttemp = new List<SoftwareINI>();
                    if (this._lstSoftwareINI != null)
                    {
                        lsttemp.AddRange(this._lstSoftwareINI);
                    }
                    // Values are copied into the existing current object instead of storing value
                    // itself. Later changes to value's properties therefore do not reach current.
                    this.current.name = value.name;
                    this.current.http = value.http;
                    this.current.file = value.file;
                    this.current.verify = value.verify;
                    this.current.realeaseNotes = value.realeaseNotes;
                    this.current.listExcludeVersion = value.listExcludeVersion;
                    this.current.softwareStatusDownLoad = value.softwareStatusDownLoad;
                    this.current.pathEXE = value.pathEXE;
                    this.current.isNeedUpdate = value.isNeedUpdate;
                    this.current.visibleVersion = value.visibleVersion;
                    this.current.visibleProgressRing = value.visibleProgressRing;
                    this.current.imgPath = value.imgPath;
                    this.current.visibleImgResult = value.visibleImgResult;
                    this.current.currentVersionText = value.currentVersionText;
                    this.current.updateVersionText = value.updateVersionText;
                    this.current.checkBoxEnable = value.checkBoxEnable;
                    this.current.visibleVersionUpdate = value.visibleVersionUpdate;
                    this.current.errorItem = value.errorItem;
                    this.current.visibleTextError = value.visibleTextError;
                    // The same values are then copied into this object's own fields through
                    // SetProperty. CurrentVersion and LastestVersion are not among them, so they
                    // keep whatever was last set through currentVersion and lastestVersion.
                    SetProperty(ref Name, value.name);
                    SetProperty(ref Http, value.http);
                    SetProperty(ref File, value.file);
                    SetProperty(ref Verify, value.verify);
                    SetProperty(ref RealeaseNotes, value.realeaseNotes);
                    SetProperty(ref ListExcludeVersion, value.listExcludeVersion);
                    SetProperty(ref SoftwareStatusDownLoad, value.softwareStatusDownLoad);
                    SetProperty(ref PathEXE, value.pathEXE);
                    SetProperty(ref IsNeedUpdate, value.isNeedUpdate);
                    SetProperty(ref VisibleVersion, value.visibleVersion);
                    SetProperty(ref VisibleProgressRing, value.visibleProgressRing);
                    SetProperty(ref ImgPath, value.imgPath);
                    SetProperty(ref VisibleImgResult, value.visibleImgResult);
                    SetProperty(ref CurrentVersionText, value.currentVersionText);
                    SetProperty(ref UpdateVersionText, value.updateVersionText);
                    SetProperty(ref CheckBoxEnable, value.checkBoxEnable);
                    SetProperty(ref VisibleVersionUpdate, value.visibleVersionUpdate);
                    SetProperty(ref ErrorItem, value.errorItem);
                    SetProperty(ref VisibleTextError, value.visibleTextError);
                }
            }
            // Returns the shared instance itself, not a copy. Changes made through the returned
            // reference alter current directly and without the lock, and they do not update this
            // object's copied fields.
            get { return current; }
        }
    }
}
