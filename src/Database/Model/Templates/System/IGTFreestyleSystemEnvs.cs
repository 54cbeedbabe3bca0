namespace Database.Model.Templates.System
{
    /// <summary>
    /// The FreeStyle system environment: the settings of a global, unit, computer or user level that its aspect introduces.
    /// </summary>
    public interface IGTFreestyleSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTFreestyleSystemEnvs>, IGTHasIdentifier
    {
    }
}
