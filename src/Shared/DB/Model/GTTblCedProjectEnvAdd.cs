/*
 * Maps a CEDProjectEnvAdd table row holding a parameter name, its value and an optional project
 * id; equality uses only the CedProjectEnvAddId key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Shared.DB.Model;

[Table("CEDProjectEnvAdd")]
public sealed class GTTblCedProjectEnvAdd
{
    [Key]
    public long CedProjectEnvAddId { get; set; }

    public long? CedProjectId { get; set; }

    public string? Param { get; set; }

    public string? ParamValue { get; set; }

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals", Justification = "Intention")]
    public override bool Equals(object? obj)
    {
        if (obj is not GTTblCedProjectEnvAdd e) return false;
        return CedProjectEnvAddId == e.CedProjectEnvAddId;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Equal keys still give equal hashes after scaling by 397; in an unchecked context an
        // overflowing product wraps rather than throwing.
        return CedProjectEnvAddId.GetHashCode() * 397;
    }
}
