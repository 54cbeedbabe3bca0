using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GARDENOR.Shared.Config;

#nullable enable

/// <summary>
/// Maps to TblGardenorStatus, which holds one integer value per Id.
/// </summary>
[Table("TblGardenorStatus")]
public class GTTblGardenorStatus
{
  [Key] public long Id { get; set; }

  public int Value { get; set; }
}
