/*
 * Entity classes bound by Table attributes to TblLastSyncServer and TblProjectCustom, with Key on
 * each Id and a 255-character StringLength on each text property.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GARDENOR.Shared.Config;


[Table("TblLastSyncServer")]
public class GTTblLastSyncServer
{
    public short CheckSumValid { get; set; }
    [StringLength(255)] public string Destination { get; set; }
    [Key] public long Id { get; set; }
    [StringLength(255)] public string ServerPath { get; set; }
    public int SyncInterval { get; set; }
}


/// <summary>
/// ProjectId carries no annotation, so nothing at this level ties a row to a particular project.
/// </summary>
[Table("TblProjectCustom")]
public class GTTblProjectCustom
{
    [Key] public long Id { get; set; }
    [StringLength(255)] public string Key { get; set; }
    public long ProjectId { get; set; }
    [StringLength(255)] public string Value { get; set; }
}
