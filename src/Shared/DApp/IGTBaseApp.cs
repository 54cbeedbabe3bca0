/*
 * Non-generic app contract covering version and release queries, the execution directory and file,
 * error state, a Borrow flag, and ResolveSetting, which maps one string to another.
 */
using Database.Model.Templates.System;
using NLog;
using Shared.DApp.Generic;

namespace Shared.DApp
{
    public interface IGTBaseApp
    {
        bool Borrow { get; set; }
        IGTAppDefinition GetAppDefinition();
        JalleMexGroup GetAutoGroup();
        long GetComparableVersion();
        string GetExecutionDir();
        string GetExecutionFile();
        string GetRelease();
        string GetVersion();
        bool HasErrors();
        string ResolveSetting(string setting);

        void SetError(GTErrorObject error);


    }
}
