using Shared.Const;
using System;
using System.Threading.Tasks;

namespace GARDENOR.Shared.Messages
{
    /// <summary>
    /// Shows a detail, and the progress (0 to 1), in the open progress dialog of the id; a
    /// progress of -1 leaves the bar as it is.
    /// </summary>
    public class GTShowProgressDialogMessage
    {
        private readonly Action _callback;

        public GTShowProgressDialogMessage(GTShowMessageConst id, string detail, double progress = -1, Action callback = null)
        {
            Id = id;
            Detail = detail;
            Progress = progress;
            _callback = callback;
        }

        public GTShowMessageConst Id { get; }

        public string Detail { get; }

        public double Progress { get; }

        public void DoCallback()
        {
            // As for the open and close messages: on a thread-pool thread, not waited on.
            Task.Run(() =>
            {
                _callback?.Invoke();
            });
        }
    }
}
