/*
 * Holds one license file entry's display and sort data and compares entries by IntId alone,
 * ignoring every other property.
 */
using System.Collections.Generic;
using System.ComponentModel;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Shared.DB.DTO;


[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public class GTCreoLicFilesDto : GTBindableBaseNoValidation, IEqualityComparer<GTCreoLicFilesDto> {
    public string Comment { get; set; }

    public string DisplayName { get; set; }

    public long IntId { get; set; }

    public bool Locked { get; set; }

    public string PsfKeyName { get; set; }

    public int SortPos { get; set; }

    public bool Equals(GTCreoLicFilesDto x, GTCreoLicFilesDto y) {
        // A null on either side gives false, so even two nulls count as unequal.
        if (x != null && y != null)
            return x.IntId == y.IntId;
        return false;
    }

    public int GetHashCode(GTCreoLicFilesDto obj) {
        unchecked
        {
            // Hashes only IntId, matching Equals; unchecked lets the addition wrap instead of
            // throwing. obj must not be null.
            return ((int) -2551651 + obj.IntId.GetHashCode());
        }
    }
}
