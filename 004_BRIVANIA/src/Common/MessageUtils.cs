/*
 * Shows modal message dialogs and returns the button the user chose. The public methods work out
 * header and message text, either through LocalizeHelper lookups or as literal strings, then pass
 * it to CreateMessage. CreateMessage hosts a MessageBoxEx inside the caller's window and blocks on
 * ShowDialog. ShowMessageWindow instead shows a DlgAlertClose dialog of its own. The window passed
 * in must be one that can still be shown modally, because ShowDialog is called on it.
 */
using BRIVANIA.View;

namespace BRIVANIA.Common
{
    public class MessageUtils
    {
        /// <summary>
        /// The explicit numeric values fix each result's integer form, so casts to and from int
        /// stay stable if members are reordered.
        /// </summary>
        public enum MessageResult : int
        {
            OK = 0,
            Yes = 1,
            No = 2,
            Cancel = 3,
            Retry = 4,
            Abort = 5,
            Ignore = 6,
            Save = 7,
            Discard = 8,
        }

        public enum MessageType : int
        {
            OK,
            YesNo,
            OKCancel,
            RetryCancel,
            YesNoCancel,
            AbortRetryIgnore,
            SaveDiscard
        }

        private static MessageResult CreateMessage(System.Windows.Window window, MessageType messageType, string headerContent, string messageContent, bool imageMsg = false)
        {
            MessageResult result = new MessageResult();
            MessageBoxEx ctrlMessage = new MessageBoxEx(window, imageMsg);
            ctrlMessage.MessageHeader = headerContent;
            ctrlMessage.MessageContent = messageContent;
            ctrlMessage.MessageType = messageType;
            // The control must become the window's content before ShowDialog, which blocks until
            // the window closes. The result is only read after that, once the user has picked a
            // button.
            window.Content = ctrlMessage;
            window.ShowDialog();
            result = ctrlMessage.MessageResult;
            return result;
        }

        #region show alert window close
        /// <summary>
        /// Show message window close
        /// </summary>
        /// <param name="oner">Window parent</param>
        /// <returns>MessageResult Result Messagebox</returns>
        public static MessageResult ShowMessageWindow(System.Windows.Window oner)
        {
            MessageResult result = MessageResult.OK;
            // Unlike the other methods, this one does not reuse the caller's window. It creates
            // its own dialog with the caller as owner.
            DlgAlertClose ctrlMessage = new DlgAlertClose(oner);
            ctrlMessage.ShowDialog();
            result = ctrlMessage.MessageResult;
            return result;
        }
        #endregion
        #region show allert
        /// <summary>
        /// Show message with content
        /// </summary>
        public static MessageResult ShowMessageWithContent(System.Windows.Window window, MessageType messageType, string headerId, string messageContent)
        {
            string headerContent = LocalizeHelper.Content(headerId);
            return CreateMessage(window, messageType, headerContent, messageContent);
        }

        /// <summary>
        /// Show message
        /// </summary>
        public static MessageResult ShowMessage(System.Windows.Window window, MessageType messageType, string headerId, string messageId, bool imageMsg = false)
        {
            string headerContent = LocalizeHelper.Content(headerId);
            string messageContent = LocalizeHelper.Content(messageId);
            if (string.IsNullOrEmpty(messageContent))
            {
                // When localization yields nothing for the config-load or main error ids, fixed
                // constant text is used instead, so those dialogs are never blank. Other ids keep
                // the empty text.
                if (messageId.Equals(MessageID.MSG_ERROR_LOAD_CONFIG) || messageId.Equals(MessageID.MSG_ERROR_MAIN))
                {
                    messageContent = Constants.STR_ERROR_LOAD_CONFIG;
                }
            }
            // imageMsg is passed through to the MessageBoxEx constructor. The other two showing
            // methods leave it at its default of false.
            return CreateMessage(window, messageType, headerContent, messageContent, imageMsg);
        }

        /// <summary>
        /// Show Message content
        /// </summary>
        public static MessageResult ShowMessageContent(System.Windows.Window window, MessageType messageType, string headerId, string messageId, double width)
        {
            // Here headerId and messageId are taken as literal display text, not as LocalizeHelper
            // keys.
            string headerContent = headerId;
            string messageContent = messageId;
            if (string.IsNullOrEmpty(messageContent))
            {
                if (messageId.Equals(MessageID.MSG_ERROR_LOAD_CONFIG) || messageId.Equals(MessageID.MSG_ERROR_MAIN))
                {
                    messageContent = Constants.STR_ERROR_LOAD_CONFIG;
                }
            }
            return CreateMessage(window, messageType, headerContent, messageContent);
        }
        #endregion
    }
}
