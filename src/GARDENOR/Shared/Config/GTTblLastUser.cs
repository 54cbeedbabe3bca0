/*
 * Entity for TblLastUser in the config database, holding a user name, a success flag and the login
 * time kept as a string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
// ReSharper disable InconsistentNaming

namespace GARDENOR.Shared.Config;

#nullable enable

[Table("TblLastUser")]
public class GTTblLastUser
{
  #region Public Properties

  [Key] public long Id { get; set; }

  public bool LoginSuccess { get; set; }

  public string LoginTime { get; set; } = null!;

  [StringLength(255)]
  public string UserName { get; set; } = null!;

  #endregion
}
