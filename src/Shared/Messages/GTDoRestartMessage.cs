namespace Shared.Messages
{
    /// <summary>
    /// Asks the program to start again, as Configurator or Starter, and minimised or not.
    /// </summary>
    public class GTDoRestartMessage
    {
        public GTDoRestartMessage(bool asAdmin, bool minimized)
        {
            AsAdmin = asAdmin;
            Minimized = minimized;
        }

        public bool AsAdmin { get; }

        public bool Minimized { get; }
    }
}
