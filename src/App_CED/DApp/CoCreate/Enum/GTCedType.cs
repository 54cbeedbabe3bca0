namespace App_CED.DApp.CoCreate.Enum
{
    /// <summary>
    /// The CoCreate program of a project.
    /// </summary>
    public enum GTCedType
    {
        Modeling
    }
}
