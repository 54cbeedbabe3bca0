using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Shared.DB.DTO
{
   /// <summary>
   /// ExcludeExplicitProperties leaves properties with hand-written accessors unwoven, so only
   /// TxtParam and TxtParamValue raise change notifications; assigning either id does not.
   /// </summary>
   [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
   public class GTTblSystemEnvAddDto : GTBindableBaseNoValidation
   {
      #region Fields
      long intSystemEnvAddId;
      /// <summary>
      /// Nullable, unlike the row's own id, so a row may exist without an environment id.
      /// </summary>
      long? intSystemEnvId;
      #endregion

      #region Properties
      /// <summary>Gets or sets the IntSystemEnvAddId value.</summary>
      public long IntSystemEnvAddId
      {
         get { return intSystemEnvAddId; }
         set { intSystemEnvAddId = value; }
      }


      /// <summary>Gets or sets the IntSystemEnvId value.</summary>
      public long? IntSystemEnvId
      {
         get { return intSystemEnvId; }
         set { intSystemEnvId = value; }
      }


      /// <summary>Gets or sets the TxtParam value.</summary>
      public string TxtParam { get; set; }


      /// <summary>Gets or sets the TxtParamValue value.</summary>
      public string TxtParamValue { get; set; }


      #endregion
   }
}
