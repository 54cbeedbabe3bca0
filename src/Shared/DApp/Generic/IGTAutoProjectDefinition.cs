namespace Shared.DApp.Generic
{
    /// <summary>
    /// The definition of a program whose projects are made from its installation alone (Creo
    /// View, Illustrate, KeyShot, MathCad ...), not stored in the database.
    /// </summary>
    public interface IGTAutoProjectDefinition : IGTAppDefinition
    {
    }
}
