namespace Database.Model.Templates.System
{
    /// <summary>
    /// An object that can reset itself to its default values.
    /// </summary>
    public interface IGTHasDefaults<T>
    {
        T SetToDefault();
    }
}
