namespace Database.Model.Templates.System
{
    /// <summary>
    /// A system environment of any application.
    /// </summary>
    public interface IGTSystemEnvs
    {
    }
}
