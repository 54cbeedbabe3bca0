/*
 * Maps GARDENOR-prefixed environment variable names (keys) to their older names (values) and
 * translates in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GARDENOR.Shared.Const.Translate;

#nullable enable

[Serializable]
internal class GTEnvTranslator : Dictionary<string, string>
{
  public GTEnvTranslator()
  {
    // Add throws on a duplicate key, so each new name can appear only once.
    Add("GARDENOR_PROERELEASE", "ELROTRA_PROERELEASE");
    Add("GARDENOR_ROOT_DIR", "ELROTRA_ROOT_DIR");
    Add("GARDENOR_MC", "SUTMC");
    Add("GARDENOR_DATA", "SUTDATA");
    Add("GARDENOR_CFG_LW", "STOOLS_CFG_LW");
    Add("GTFC_ADMIN", "TBXADMIN");
    Add("GARDENOR_PROJECT_DIR_NAME", "APPL_PROJECT_DIR");
    Add("GARDENOR_USER", "STOOLS_USER");
    Add("GARDENOR_USERLONG", "STOOLS_USER_LONG");
    Add("GARDENOR_USERSHORT", "STOOLS_USER_SHORT");
    Add("GARDENOR_PLOT_CONFIG_DIR", "PLOT_CONFIG_DIR");
    Add("GARDENOR_PLOT_FILE_DIR", "PLOT_FILE_DIR");
    Add("GARDENOR_TRAIL_DIR", "TRAIL_DIR");
    Add("GARDENOR_USER_LW", "USER_LW");
    Add("GARDENOR_WCSRVNAME", "ELROTRA_WCSRVNAME");
    Add("GARDENOR_WCCONTEXTTYPE", "ELROTRA_WCCONTEXTTYPE");
    Add("GARDENOR_WCWS", "ELROTRA_WCWS");
    Add("GARDENOR_WCSRVURL", "ELROTRA_WCSRVURL");
    Add("GARDENOR_WCCONTEXT", "ELROTRA_WCCONTEXT");
    Add("GARDENOR_PROJECT_NAME", "ELROTRA_PROJECT_NAME");
    Add("GARDENOR_PROEDATECODE", "ELROTRA_PROEDATECODE");
    Add("GARDENOR_USER_CONFIG_DIR", "USER_CONFIG_DIR");
  }

  /// <summary>
  /// Lets the serialized dictionary be rebuilt through the base Dictionary deserialization.
  /// </summary>
  protected GTEnvTranslator(SerializationInfo serializationInfo, StreamingContext streamingContext)
    : base(serializationInfo, streamingContext)
  {
  }

  public string GetNewName(string oldValue)
  {
    // The reverse lookup scans the entries for the first matching value. "SUTMC" gives
    // "GARDENOR_MC", while a name that is not among the values, such as "PATH", comes back
    // unchanged.
    return ContainsValue(oldValue) ? this.FirstOrDefault(x => x.Value == oldValue).Key : oldValue;
  }

  public string? GetOldName(string newValue)
  {
    // Returns null when newValue is not a key, for example for an old name like "SUTMC".
    TryGetValue(newValue, out var value);
    return value;
  }
}
