/*
 * Holds bindable state for three scan actions (save, revert, email) plus a visibility and a wait
 * flag. Writing true to IsEnable, IsRevert or IsEmail does not store the value. Instead it raises
 * ChangeValueCompleted with the matching SCAN_UTIL_CHANGE_VALUE, and a handler can then store true
 * through SetIsEnable, SetIsRevert or SetIsEmail. Writing false stores it at once through
 * SetProperty.
 */
using RENTAVEX.Controller;
using RENTAVEX.Controller.MyAction;
using TELRORIX;
using TELRORIX.Entity;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media.Animation;

namespace RENTAVEX.Controller.MyAction
{
    public class ScanUtilsData : PropertyChangeBase
    {
        public delegate void CompleteDelegate(SCAN_UTIL_CHANGE_VALUE change);
        private CompleteDelegate changeValueCompleted;
        /// <summary>
        /// Add and remove read the current handler list, build a new one, and swap it in with
        /// CompareExchange only if the field has not changed meanwhile. Otherwise they retry, so
        /// concurrent subscribers cannot drop each other.
        /// </summary>
        public event CompleteDelegate ChangeValueCompleted
        {
            add
            {
                CompleteDelegate complete;
                CompleteDelegate compareComplete;
                do
                {
                    complete = changeValueCompleted;
                    CompleteDelegate newComplete = (CompleteDelegate) System.Delegate.Combine(complete, value);
                    compareComplete = System.Threading.Interlocked.CompareExchange(ref changeValueCompleted, newComplete, complete);
                } while ((object) compareComplete != complete);
            }
            remove
            {
                CompleteDelegate complete;
                CompleteDelegate compareComplete;
                do
                {
                    complete = changeValueCompleted;
                    CompleteDelegate newComplete = (CompleteDelegate) System.Delegate.Remove(complete, value);
                    compareComplete = System.Threading.Interlocked.CompareExchange(ref changeValueCompleted, newComplete ,complete);
                } while ((object) compareComplete != complete);
            }
        }

        /// <summary>
        /// Leaves isEmail and waitSave untouched.
        /// </summary>
        public void Reset()
        {
            this.SetProperty(ref isEnable , false);
            this.SetProperty(ref isRevert , false);
            this.SetProperty(ref visibility , Visibility.Collapsed);
        }

        /// <summary>
        /// Assigns fields directly, bypassing SetProperty.
        /// </summary>
        public ScanUtilsData()
        {
            isEnable = false;
            this.visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores true through SetProperty, which the IsEnable setter never does.
        /// </summary>
        public void SetIsEnable(bool enable)
        {
            this.SetProperty(ref isEnable, enable);
        }

        public void SetIsRevert(bool enable)
        {
            this.SetProperty(ref isRevert, enable);
        }
        public void SetIsEmail(bool enable)
        {
            this.SetProperty(ref isEmail, enable);
        }

        private bool isEmail;
        private bool isEnable;
        private bool isRevert;
        private Visibility visibility;
        private bool waitSave;
        public bool IsEmail
        {
            get { return this.isEmail; }
            set
            {
                // A false value is stored; a true value is not, so the getter keeps returning the
                // previous value.
                if(!value) this.SetProperty(ref isEmail, value);
                // For true, the request goes to subscribers as EMAIL. With no subscriber, it is
                // silently dropped.
                if (value == true && changeValueCompleted != null) changeValueCompleted(SCAN_UTIL_CHANGE_VALUE.EMAIL);            
            }
        }
        
        public bool IsEnable
        {
            get { return this.isEnable; }
            set
            {
                if(!value) this.SetProperty(ref isEnable, value);
                // Same pattern as IsEmail, reporting SAVE.
                if (value == true && changeValueCompleted != null) changeValueCompleted(SCAN_UTIL_CHANGE_VALUE.SAVE);
            }
        }
        public bool IsRevert
        {
            get { return this.isRevert; }
            set
            {
                if(!value) this.SetProperty(ref isRevert, value);
                // Same pattern, reporting REVERT.
                if (value == true && changeValueCompleted != null) changeValueCompleted(SCAN_UTIL_CHANGE_VALUE.REVERT);
            }
        }
        public Visibility Visibility
        {
            get { return this.visibility; }
            set
            {
                this.SetProperty(ref visibility, value);
            }
        }
        /// <summary>
        /// Unlike the three action flags, WaitSave stores both true and false directly.
        /// </summary>
        public bool WaitSave
        {
            get { return this.waitSave; }
            set
            {
                this.SetProperty(ref waitSave, value);
            }
        }

    }
}
