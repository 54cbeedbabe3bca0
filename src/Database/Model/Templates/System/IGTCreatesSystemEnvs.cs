namespace Database.Model.Templates.System
{
    /// <summary>
    /// An application database that builds the system environment of its application.
    /// </summary>
    public interface IGTCreatesSystemEnvs
    {
        IGTSystemEnvs CreatesSystemEnvs();

        IGTSystemEnvs CreateNewSysEnv();
    }
}
