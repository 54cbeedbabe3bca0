namespace GARDENOR.Shared
{
    /// <summary>
    /// Option names imported with "using static" by the Creo information view model
    /// (GTCreoInfoViewModel.BackingFields.cs), which uses none of them; the option keys that are
    /// read live in GTStarterConfigOptions.
    /// </summary>
    public static class ELROTRAOptions
    {
    }
}
