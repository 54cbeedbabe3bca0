/*
 * Declares an application definition that reports its name, version and release as strings and
 * also as comparable longs, along with a search, a group and a GTAppStates sync flag.
 * GTAutoGroupPositions holds fixed auto group positions from Csreo at 100 up to Office at 900. The
 * gaps between positions range from 10 to 200, so other entries can be placed between them.
 */
using System.Collections.Generic;
using Shared.AppStatus;

namespace Shared.DApp.Generic
{
    public interface IGTAppDefinition
    {
        IEnumerable<IGTAppDefinition> FindAll();
        JalleMexGroup GetAutoGroup();
        long GetComparableRelease();
        long GetComparableVersion();
        string GetName();
        string GetRelease();
        GTAppStates GetSyncRunningFlag();
        string GetVersion();
        bool HasErrors();
        bool IsHigherThan(string lowest);
        bool IsLowerThan(string highest);
    }

    /// <summary>
    ///     Constants for the auto group position.
    ///     Customized entries may be interleaved.
    /// </summary>
    internal static class GTAutoGroupPositions
    {
        public const int Csreo = 100;
        public const int FreeStyle = 150;
        public const int MathCad = 200;
        public const int Illustrate = 300;
        public const int Modeling = 350;
        /// <summary>
        /// Drafting sits only 10 above Modeling at 350, the narrowest gap in the table.
        /// </summary>
        public const int Drafting = 360;
        public const int Schematics = 400;
        public const int KeyShot = 500;
        public const int CreoView = 600;
        public const int GeomagicDesignX = 800;
        public const int Office = 900;
    }
}
