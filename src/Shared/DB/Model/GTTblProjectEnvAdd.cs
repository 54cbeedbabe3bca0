/*
 * Maps rows of the TblPROJECTENVADD table, each holding one parameter name and value; equality and
 * hashing use only IntProjectEnvAddId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model;
[Table("TblPROJECTENVADD")]
public sealed class GTTblProjectEnvAdd
{
   [StringLength(3072)]
   public string TxtParamValue { get; set; }

   [Key]
   public long IntProjectEnvAddId { get; set; }
   /// <summary>
   /// Nullable, so a row may exist without a project id.
   /// </summary>
   public long? IntProjectId { get; set; }
   public string TxtParam { get; set; }

   public override bool Equals(object obj)
   {
      var theClass = obj as GTTblProjectEnvAdd;

      if (theClass == null) return false;

      return IntProjectEnvAddId == theClass.IntProjectEnvAddId;
   }

   public override int GetHashCode()
   {
      return IntProjectEnvAddId.GetHashCode();
   }
}
