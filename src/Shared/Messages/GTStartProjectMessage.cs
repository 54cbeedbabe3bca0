namespace Shared.Messages
{
    /// <summary>
    /// Asks for a project to be started, by its name, with more arguments for the CAD program.
    /// </summary>
    public class GTStartProjectMessage
    {
        public GTStartProjectMessage(string projectName, string cmdArgs = null)
        {
            ProjectName = projectName;
            CmdArgs = cmdArgs;
        }

        public string ProjectName { get; }

        public string CmdArgs { get; }
    }
}
