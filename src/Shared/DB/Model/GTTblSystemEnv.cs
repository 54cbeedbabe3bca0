using Database.Model.Templates.System;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblSYSTEMENV")]
    [GTStandardSystemEnvAspect]
    public class GTTblSystemEnv
	{
		[Key]
		public long Id { get; set; }

		public override bool Equals(object obj)
		{
			// Equality accepts any IGTStandardSystemEnvs with the same Id, so a non-entity object
			// can compare equal to this row.
			if (!(obj is IGTStandardSystemEnvs x)) return false;
			else return Id == x.Id;
		}

		/// <summary>
		/// Hash uses only Id, matching Equals; changing Id after insertion into a hash set loses
		/// the entry.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
