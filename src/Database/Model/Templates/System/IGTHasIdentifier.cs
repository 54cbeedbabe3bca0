namespace Database.Model.Templates.System
{
    /// <summary>
    /// An object with a database identifier.
    /// </summary>
    public interface IGTHasIdentifier
    {
        long Id { get; set; }
    }
}
