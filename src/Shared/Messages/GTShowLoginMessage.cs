using MahApps.Metro.Controls.Dialogs;
using Shared.i18n;
using System;

namespace Shared.Messages
{
    /// <summary>
    /// Asks the user to log in; the callback gets what was entered, null when cancelled.
    /// </summary>
    public class GTShowLoginMessage
    {
        public GTShowLoginMessage(string title, string message, LoginDialogSettings loginDialogSettings, Action<LoginDialogData> callback)
        {
            Title = GTLangUtil.GetTranslation(title);
            Message = GTLangUtil.GetTranslation(message);
            LoginDialogSettings = loginDialogSettings;
            Callback = callback;
        }

        public string Title { get; }

        public string Message { get; }

        public LoginDialogSettings LoginDialogSettings { get; }

        public Action<LoginDialogData> Callback { get; }
    }
}
