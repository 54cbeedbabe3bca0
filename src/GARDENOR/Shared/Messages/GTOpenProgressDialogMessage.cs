/*
 * Message asking for a progress dialog to open with an Id, a title and an optional detail line,
 * plus an optional callback run on the thread pool.
 */
using Shared.Const;
using System;
using System.Threading.Tasks;

namespace GARDENOR.Shared.Messages
{
    public class GTOpenProgressDialogMessage
    {
        private readonly Action _callback;

        public string Detail { get; }
        public GTShowMessageConst Id { get; }
        public string Title { get; }

        public GTOpenProgressDialogMessage(
            GTShowMessageConst id,
            string title,
            Action callback = null)
        {
            Title = title;
            _callback = callback;
            Id = id;
        }

        /// <summary>
        /// Chains to the shorter constructor for Id, title and callback, then adds Detail; through
        /// the other constructor Detail stays null.
        /// </summary>
        public GTOpenProgressDialogMessage(
            GTShowMessageConst id,
            string title,
            string detail,
            Action callback = null)
            : this(id, title, callback)
        {
            Detail = detail;
        }

        public void DoCallback()
        {
            // The caller is not blocked, and exceptions from the callback stay inside the returned
            // task, which is not observed here.
            Task.Run(() =>
            {
                _callback?.Invoke();
            });
        }
    }
}
