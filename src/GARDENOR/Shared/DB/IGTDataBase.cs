/*
 * Combines the read, create, delete and update interfaces with operations on the whole database.
 * These switch the database file (with or without a file name), copy from main, try a lock on
 * main, and save before an upgrade or an auth change. Generic Save, Delete, cache and
 * system-environment access complete it.
 */
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;
using System.Collections.Generic;

namespace GARDENOR.Shared.DB
{
    public interface IGTDataBase : IGTDataBaseRead, IGTDataBaseCreate, IGTDataBaseDelete, IGTDataBaseUpdate
    {
        string DatabasePath { get; }

        void ChangeDatabase();

        void ChangeDatabase(string dbFile);

        void CopyDbFromMain();

        void Delete<I>(I content) where I : class;

        IEnumerable<T> GetCache<T>();

        I GetSystemEnv<I>(long id) where I : class, IGTHasIdentifier;

        I Save<I>(I content) where I : class;

        void SaveBeforeUpgrade();

        void SaveBeforeAuthChange();

        bool TryLockOnMain();
    }
}
