using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Database.Model.Templates.System;

#pragma warning disable CS1591
#pragma warning disable CS8618 // Non-Nullable Feld wurde beim Beenden des Konstruktors nicht be-/auegfllt.

namespace Shared.DB.Model {
	/// <summary>Model for table:<br/>Name: TblSYSTEMINV<br/>Primary column: <see cref="Id"/></summary>
	/// <remarks>The remaining columns are provided by <see cref="GTInvSystemEnvsAspect"/>.</remarks>
	[Table("TblSYSTEMINV")]
	[GTInvSystemEnvsAspect]
	public sealed class GTTblInvSystemEnv {
		/// <summary>Primary column declared in database (name: "Id")</summary>
		[Key]
		public long Id {get; set;}

		/// <inheritdoc/>
		public override bool Equals(object? obj) {
			// Equality accepts any IGTInvSystemEnvs, not only this class, so rows of another
			// implementing type with the same Id compare equal; a null argument fails the pattern
			// and returns false.
			if(obj is not IGTInvSystemEnvs t)
				return false;
			return Id == t.Id;
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			// Hashes only Id to stay consistent with Equals; changing Id while the row sits in a
			// hash set or dictionary strands it.
			return Id.GetHashCode();
		}
	}

}
