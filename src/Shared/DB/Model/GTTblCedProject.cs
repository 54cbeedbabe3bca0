/*
 * Maps one CEDProject table row to an entity whose settings are mostly nullable strings plus
 * enum-typed yes/no flags and choices. Identity rests on the Id key alone: Equals and GetHashCode
 * read only Id, so two instances sharing a key count as the same row even when every other
 * property differs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using App_CED.DApp.CoCreate.Enum;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model;

[Table("CEDProject")]
public sealed class GTTblCedProject
{
    public string? Comment { get; set; }

    public string? CorpDir { get; set; }

    public string? DisplayName { get; set; }

    public GTYesNo GetUsedBy { get; set; }

    public GTYesNo Hidden { get; set; }

    /// <summary>
    /// Primary key and the only input to equality and hashing; changing it while the instance sits
    /// in a hash set or serves as a dictionary key leaves it unfindable.
    /// </summary>
    [Key]
    public long Id { get; set; }

    public string? InstallDir { get; set; }

    public string? JavaHome { get; set; }

    public string? Lang { get; set; }

    public string? LicServer { get; set; }

    public GTYesNo Locked { get; set; }

    public string? Name { get; set; }

    public string? ProjectDir { get; set; }

    public string? ProjectImage { get; set; }

    public GTYesNo ShowLics { get; set; }

    public string? SiteDir { get; set; }

    public string? SolidPowerParts { get; set; }

    public int SortPos { get; set; }

    public GTYesNo SyncBeforeProjectStart { get; set; }

    public string? TimeoutLicServer { get; set; }

    public string? TsProDir { get; set; }

    public GTCedType Type { get; set; }

    public GTYesNo UseGroups { get; set; }

    public GTCedPdm UsePdm { get; set; }

    public string? UserDir { get; set; }

    public GTYesNo UseTsPro { get; set; }

    public GTCedVersion Version { get; set; }

    public string? WgmHome { get; set; }

    public string? WmdtDir { get; set; }

    public string? WmdtDirCustom { get; set; }

    public string? WmdtProfile { get; set; }

    public string? WorkDir { get; set; }

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals", Justification = "Intention")]
    public override bool Equals(object? obj)
    {
        // Null or an object of another type gives false; only the key is compared.
        if (obj is not GTTblCedProject e) return false;
        return Id == e.Id;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
