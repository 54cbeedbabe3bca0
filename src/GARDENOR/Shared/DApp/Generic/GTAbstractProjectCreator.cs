using System;
using System.Linq;
using MahApps.Metro.Controls.Dialogs;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// Creates new projects of a CAD program in the configurator, and copies of one, through the
    /// builder of its projects.
    /// </summary>
    public abstract class GTAbstractProjectCreator<B, D> : IJalleMexCreator
        where B : IJalleMexBuilder<D> where D : class, IJalleMexConfiguration
    {
        protected GTAbstractProjectCreator(B builder)
        {
            Builder = builder;
        }

        protected B Builder { get; }

        public abstract IGTGenericProject Copy(object tpl);

        public abstract void CreateNew(JalleMexGroup group);

        /// <summary>
        /// "New Project", then "New Project (1)", "New Project (2)" ... until the name is free.
        /// </summary>
        protected static string FreeNewName(Func<string, bool> isFree)
        {
            var name = "New Project";
            for (var i = 1; !isFree(name); i++) name = $"New Project ({i})";
            return name;
        }

        /// <summary>
        /// "Copy of", then "Copy (1) of", "Copy (2) of" ... until the prefixed name is free.
        /// </summary>
        protected static string FreeCopyPrefix(string name, Func<string, bool> isFree)
        {
            var prefix = "Copy of";
            for (var i = 1; !isFree(prefix + " " + name); i++) prefix = $"Copy ({i}) of";
            return prefix;
        }

        /// <summary>
        /// Asks whether the group settings of the template go to the copy too.
        /// </summary>
        protected static void AskCopyGroups(Action copyGroups)
        {
            GTMessenger.Send(new GTAskUserMessage(
                "Copy_Project_WithProjectgroups_Title",
                "Copy_Project_WithProjectgroups_Text",
                MessageDialogStyle.AffirmativeAndNegative,
                ret =>
                {
                    if (ret == MessageDialogResult.Affirmative) copyGroups();
                },
                GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// Copies every settable property of the interface T from source to target.
        /// </summary>
        protected static T CopyInterface<T>(T source, T target)
        {
            foreach (var property in new[] { typeof(T) }.Concat(typeof(T).GetInterfaces()).SelectMany(x => x.GetProperties()).Where(x => x.CanRead && x.CanWrite))
                property.SetValue(target, property.GetValue(source));
            return target;
        }

        protected static void SendProjectsChanged() => GTDispatcherHelper.CheckBeginInvokeOnUI(GTMessenger.Send<JalleMexChangedMessage>);
    }
}
