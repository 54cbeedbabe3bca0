using System;
using System.Collections.Generic;
using System.Linq;
using MahApps.Metro.Controls.Dialogs;
using Shared.i18n;

namespace Shared.Messages
{
    /// <summary>
    /// Asks the user a question in a dialog of the main window; the callback gets the button chosen.
    /// Title and message are translation keys, filled with their arguments (null for none, one
    /// value, or an array of values).
    /// </summary>
    public class GTAskUserMessage
    {
        public GTAskUserMessage(string title, string message, MessageDialogStyle buttonStyle = MessageDialogStyle.Affirmative,
            Action<MessageDialogResult> callback = null, MetroDialogSettings dialogSettings = null)
            : this(title, message, null, null, buttonStyle, callback, dialogSettings)
        {
        }

        public GTAskUserMessage(string title, string message, MessageDialogStyle buttonStyle, MetroDialogSettings dialogSettings)
            : this(title, message, null, null, buttonStyle, null, dialogSettings)
        {
        }

        public GTAskUserMessage(string title, string message, object titleArgs, object messageArgs,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, Action<MessageDialogResult> callback = null,
            MetroDialogSettings dialogSettings = null)
        {
            Title = GTLangUtil.GetTranslation(title, ToArgs(titleArgs));
            Message = GTLangUtil.GetTranslation(message, ToArgs(messageArgs));
            ButtonStyle = style;
            Callback = callback;
            DialogSettings = dialogSettings;
        }

        public GTAskUserMessage(string title, string message, object titleArgs, object messageArgs,
            MessageDialogStyle style, MetroDialogSettings dialogSettings)
            : this(title, message, titleArgs, messageArgs, style, null, dialogSettings)
        {
        }

        /// <summary>
        /// Buttons "OK" and "Cancel".
        /// </summary>
        public static MetroDialogSettings OkCancelDialogSettings => new MetroDialogSettings
        {
            AffirmativeButtonText = "OK",
            NegativeButtonText = GTLangUtil.GetTranslation("Global_Cancel"),
            ColorScheme = MetroDialogColorScheme.Theme
        };

        /// <summary>
        /// Buttons "Yes" and "No".
        /// </summary>
        public static MetroDialogSettings YesNoDialogSettings => new MetroDialogSettings
        {
            AffirmativeButtonText = GTLangUtil.GetTranslation("Global_Yes"),
            NegativeButtonText = GTLangUtil.GetTranslation("Global_No"),
            ColorScheme = MetroDialogColorScheme.Theme
        };

        /// <summary>
        /// Buttons "Yes", "No" and "Cancel" (the first auxiliary button).
        /// </summary>
        public static MetroDialogSettings YesNoAbortDialogSettings => new MetroDialogSettings
        {
            AffirmativeButtonText = GTLangUtil.GetTranslation("Global_Yes"),
            NegativeButtonText = GTLangUtil.GetTranslation("Global_No"),
            FirstAuxiliaryButtonText = GTLangUtil.GetTranslation("Global_Cancel"),
            ColorScheme = MetroDialogColorScheme.Theme
        };

        public string Title { get; }

        public string Message { get; }

        public MessageDialogStyle ButtonStyle { get; }

        public MetroDialogSettings DialogSettings { get; }

        public Action<MessageDialogResult> Callback { get; }

        /// <summary>
        /// Browsers hidden while the dialog is open: a WebBrowser draws over every other control.
        /// </summary>
        public List<object> WebBrowser { get; } = new List<object>();

        /// <summary>
        /// Set by a receiver that shows a browser, so that it does not hide it.
        /// </summary>
        public bool IgnoreWebBrowser { get; set; }

        private static object[] ToArgs(object args)
        {
            switch (args)
            {
                case null:
                    return Array.Empty<object>();
                case object[] array:
                    return array;
                default:
                    return new[] { args };
            }
        }
    }
}
