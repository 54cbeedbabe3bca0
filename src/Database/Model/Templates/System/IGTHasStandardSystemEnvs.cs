namespace Database.Model.Templates.System
{
    /// <summary>
    /// An application system environment, linked to the standard settings it is merged with.
    /// </summary>
    public interface IGTHasStandardSystemEnvs
    {
        IGTStandardSystemEnvs StandardSystemEnvs { get; set; }

        long SystemEnvId { get; set; }
    }
}
