/*
 * Maps a TblUSER row with account details, a lock flag and an optional IntUserGroupId; equality
 * and hashing use only the IntUserId key, so two unsaved instances both holding key 0 compare
 * equal.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Shared.DB.Model;

[Table("TblUSER")]
public sealed class GTUserEntity
{
    /// <summary>
    /// A nullable long, not an enum, so the code fixes no set of allowed values.
    /// </summary>
    public long? BlnLocked { get; set; }

    public long? GardenorAdmin { get; set; }

    public long? IntUserGroupId { get; set; }

    [Key]
    public long IntUserId { get; set; }

    public string? TxtComment { get; set; }

    public string? TxtEmail { get; set; }

    public string? TxtElrotraAlias { get; set; }

    public string? TxtElrotraAliasLong { get; set; }

    public string? TxtElrotraAliasShort { get; set; }

    public string? TxtUserName { get; set; }

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals", Justification = "Intention")]
    public override bool Equals(object? obj)
    {
        if (obj is not GTUserEntity e) return false;
        return IntUserId == e.IntUserId;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return IntUserId.GetHashCode();
    }
}
