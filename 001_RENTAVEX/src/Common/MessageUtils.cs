using System.Windows;
using RENTAVEX.View;
using TELRORIX;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Shows the dashboard's message box (View/MessageBoxEx) and returns the button the user chose.
    /// </summary>
    public class MessageUtils
    {
        public enum MessageResult : int
        {
            OK = 0,
            Yes = 1,
            No = 2,
            Cancel = 3,
            Retry = 4,
            Save = 5,
            Discard = 6,
        }

        public enum MessageType : int
        {
            OK,
            Information,
            YesNo,
            OKCancel,
            RetryCancel,
            SaveDiscard,
            Login
        }

        /// <summary>
        /// Shows the box modally over the window of the owner (when given) and returns its result once it closes.
        /// </summary>
        private static MessageResult CreateMessage(DependencyObject owner, MessageType messageType, string headerContent, string messageContent, double width, bool imageMsg = false)
        {
            MessageBoxEx messageBox = new MessageBoxEx(width, imageMsg);
            Window window = owner == null ? null : Window.GetWindow(owner);
            if (window != null && window.IsLoaded && window.Dispatcher.CheckAccess())
            {
                messageBox.Owner = window;
            }
            messageBox.MessageHeader = headerContent;
            messageBox.MessageContent = messageContent;
            messageBox.MessageType = messageType;
            messageBox.ShowDialog();
            return messageBox.MessageResult;
        }

        /// <summary>
        /// Shows the texts of a header id and a message id.
        /// </summary>
        public static MessageResult ShowMessage(DependencyObject owner, MessageType messageType, string headerId, string messageId, double width)
        {
            return CreateMessage(owner, messageType, LocalizeHelper.Content(headerId), LocalizeHelper.Content(messageId), width);
        }

        public static MessageResult ShowMessage(MessageType messageType, string headerId, string messageId, double width)
        {
            return ShowMessage(null, messageType, headerId, messageId, width);
        }

        /// <summary>With imageMsg the box shows the document-hub picture.</summary>
        public static MessageResult ShowMessage(MessageType messageType, string headerId, string messageId, double width, bool imageMsg)
        {
            return CreateMessage(null, messageType, LocalizeHelper.Content(headerId), LocalizeHelper.Content(messageId), width, imageMsg);
        }

        /// <summary>
        /// Shows the text of a header id over a message that is already written out.
        /// </summary>
        public static MessageResult ShowMessageWithContent(DependencyObject owner, MessageType messageType, string headerId, string messageContent, double width)
        {
            return CreateMessage(owner, messageType, LocalizeHelper.Content(headerId), messageContent, width);
        }

        public static MessageResult ShowMessageWithContent(MessageType messageType, string headerId, string messageContent, double width)
        {
            return ShowMessageWithContent(null, messageType, headerId, messageContent, width);
        }
    }
}
