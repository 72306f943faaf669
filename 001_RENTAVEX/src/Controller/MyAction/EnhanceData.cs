/*
 * Holds the red, green and blue adjustment values and an enable flag, and sends change
 * notification through PropertyChangeBase.SetProperty. Setting a value does not raise
 * ChangeValueCompleted. A caller must call RaiseEventChangeValue, and Enhance answers it by
 * applying the values.
 */
using TELRORIX.Entity;

namespace RENTAVEX.Controller.MyAction
{
    public class EnhanceData : PropertyChangeBase
    {
        #region Delegate

        public delegate void ChangeValueCompleteDelegate();

        #endregion End

        #region Event

        public event ChangeValueCompleteDelegate ChangeValueCompleted;

        #endregion End

        #region Properties
        private int redValue;
        public int RedValue
        {
            get
            {
                return redValue;
            }
            set
            {
                SetProperty(ref redValue, value);
            }
        }

        private int greenValue;
        public int GreenValue
        {
            get
            {
                return greenValue;
            }
            set
            {
                SetProperty(ref greenValue, value);
            }
        }

        public int blueValue;
        public int BlueValue
        {
            get
            {
                return blueValue;
            }
            set
            {
                SetProperty(ref blueValue, value);
            }
        }

        /// <summary>
        /// Set true by Enhance at the end of each preview build and false by Reset.
        /// </summary>
        private bool isEnable;
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                SetProperty(ref isEnable, value);
            }
        }
        #endregion End

        #region Constructor
        /// <summary>
        /// Fields are set directly, so no change notification is sent during construction.
        /// </summary>
        public EnhanceData()
        {
            redValue = 0;
            greenValue = 0;
            blueValue = 0;
            isEnable = false;
        }
        #endregion End

        /// <summary>
        /// Goes through SetProperty, the same path the setters use, instead of writing only the
        /// fields.
        /// </summary>
        public void ResetColor()
        {
            SetProperty(ref redValue, 0);
            SetProperty(ref greenValue, 0);
            SetProperty(ref blueValue, 0);
        }

        /// <summary>
        /// Enhance.Reset calls this with false, which disables adjustment until a new preview build
        /// sets IsEnable again.
        /// </summary>
        public void ResetAll(bool enable)
        {
            ResetColor();
            SetProperty(ref isEnable, enable);
        }

        public void RaiseEventChangeValue()
        {
            if (ChangeValueCompleted != null)
            {
                ChangeValueCompleted();
            }
        }

        /// <summary>
        /// True when any of the three values is nonzero. Enhance.Save uses it to decide whether to
        /// run the RGB step.
        /// </summary>
        public bool CheckChangeRBG()
        {
            if (redValue != 0)
            {
                return true;
            }
            if (blueValue != 0)
            {
                return true;
            }
            if (greenValue != 0)
            {
                return true;
            }
            return false;
        }
    }
}
