using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using App_SolidWorks.DApp.SolidWorks.Enums;

namespace Shared.DB.Model
{
	[Table("TblSYSTEMSWX")]
	[GTSwxSystemEnvsAspect]
	public sealed class GTTblSwxSystemEnv
	{
		#region fields

		[Key]
		public long Id { get; set; }

		#endregion
		public override bool Equals(object obj)
		{
			// Any object implementing IGTSwxSystemEnvs with the same Id counts as equal; every
			// other type compares unequal.
			if (!(obj is IGTSwxSystemEnvs other))
				return false;

			return this.Id == other.Id;
		}

		// override object.GetHashCode
		public override int GetHashCode()
		{
			// Hash uses only Id, matching Equals, so changing Id while the record sits in a hash
			// set loses it.
			return Id.GetHashCode();
		}
			
	}
}
