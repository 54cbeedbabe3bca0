namespace GARDENOR.Core
{
    /// <summary>
    /// Holder for path helpers imported with "using static" by the Creo information view model
    /// (GTCreoInfoViewModel.CreoEnvironment.cs). None of its members is used by the current code,
    /// so it has none.
    /// </summary>
    public static class GTUsingPathsHelper
    {
    }
}
