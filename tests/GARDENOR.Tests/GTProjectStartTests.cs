using System;
using System.Collections.Generic;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.Config.Model;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTProjectStartTests
    {
        /// <summary>
        /// config.db is encrypted and does not open with the served SQLite builds (README), so the
        /// rows of TblProjectStarts are counted as SaveProjectStart counts them in the database.
        /// </summary>
        [Fact]
        public void AStartIsCountedInTheRowOfItsProject()
        {
            var rows = new List<GTTblProjectStarts> { new GTTblProjectStarts { Pid = 3, Count = 4, LastStartTime = 1 } };
            var time = new DateTime(2024, 5, 1, 8, 30, 0, DateTimeKind.Utc);

            GTConfigDb.CountStart(rows, 7, time);
            GTConfigDb.CountStart(rows, 3, time);
            GTConfigDb.CountStart(rows, 7, time.AddHours(1));

            Assert.Equal(2, rows.Count);
            Assert.Equal((5L, time.Ticks), (rows[0].Count, rows[0].LastStartTime));
            Assert.Equal((7L, 2L, time.AddHours(1).Ticks), (rows[1].Pid, rows[1].Count, rows[1].LastStartTime));
        }
    }
}
