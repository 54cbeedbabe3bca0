/*
 * Message asking the progress dialog with the given Id to close, carrying an optional action to
 * run afterwards and a settable IsDone flag.
 */
using Shared.Const;
using System;
using System.Threading.Tasks;

namespace GARDENOR.Shared.Messages
{
    public class GTCloseProgressDialogMessage
    {
        private readonly Action _callback;

        public GTShowMessageConst Id { get; }

        public bool IsDone { get; set; }

        public GTCloseProgressDialogMessage(GTShowMessageConst id, Action callback = null)
        {
            Id = id;
            _callback = callback;
        }

        public void DoCallback()
        {
            // The callback runs on the thread pool and is not awaited, so DoCallback returns at
            // once; with a null callback the task does nothing.
            Task.Run(() =>
            {
                _callback?.Invoke();
            });
        }
    }
}
