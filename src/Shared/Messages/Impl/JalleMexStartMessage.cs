namespace Shared.Messages.Impl
{
    /// <summary>
    /// A CAD program has been started for a project; Id is its process or project id.
    /// </summary>
    public class JalleMexStartMessage
    {
        public JalleMexStartMessage(long id)
        {
            Id = id;
        }

        public long Id { get; }
    }
}
