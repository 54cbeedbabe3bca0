namespace Database.Model.Templates.System
{
    /// <summary>
    /// The system environment of the auto projects; they use the standard settings only.
    /// </summary>
    public interface IGTAutoProjectSystemEnvs : IGTSystemEnvs, IGTHasStandardSystemEnvs, IGTHasDefaults<IGTAutoProjectSystemEnvs>, IGTHasIdentifier
    {
    }
}
