/*
 * Maps a TblUSERGROUP row with a name, comment, lock flag and optional system ids; instances are
 * equal exactly when their IntUserGroupId keys match, and hash from that key alone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model;

[Table("TblUSERGROUP")]
public sealed class GTUserGroupEntity
{
    /// <summary>
    /// Nullable enum, so a group can have no lock value at all besides the GTYesNo choices.
    /// </summary>
    public GTYesNo? BlnLocked { get; set; }

    public long? IntSystemDetailId { get; set; }

    public long? IntSystemEnvId { get; set; }

    [Key]
    public long IntUserGroupId { get; set; }

    public string? TxtComment { get; set; }

    public string? TxtUserGroupName { get; set; }

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals", Justification = "Intention")]
    public override bool Equals(object? obj)
    {
        if (obj is not GTUserGroupEntity e) return false;
        return IntUserGroupId == e.IntUserGroupId;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return IntUserGroupId.GetHashCode();
    }
}
