/*
 * Maps a TblSYSTEMENVADD row holding a parameter and value with an optional IntSystemEnvId;
 * instances compare equal exactly when their IntSystemEnvAddId keys match.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Shared.DB.Model;

[Table("TblSYSTEMENVADD")]
public sealed class GTTblSystemEnvAdd
{
    [Key]
    public long IntSystemEnvAddId { get; set; }

    public long? IntSystemEnvId { get; set; }

    public string? TxtParam { get; set; }

    /// <summary>
    /// DataAnnotations validation rejects values longer than 3072 characters; the other strings
    /// carry no such limit.
    /// </summary>
    [StringLength(3072)]
    public string? TxtParamValue { get; set; }

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals", Justification = "Intention")]
    public override bool Equals(object? obj)
    {
        if (obj is not GTTblSystemEnvAdd e) return false;
        return IntSystemEnvAddId == e.IntSystemEnvAddId;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return IntSystemEnvAddId.GetHashCode();
    }
}
