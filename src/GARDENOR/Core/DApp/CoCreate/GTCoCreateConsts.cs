namespace GARDENOR.Core.DApp.CoCreate
{
    /// <summary>
    /// Repeats the Drafting values from GARDENOR.Core.DApp.CedDrafting, so a change must be made in
    /// both places.
    /// </summary>
    public static class GTCoCreateConsts
    {
        public const string DraftingName = "Creo Elements/Direct Drafting";
        public const string ModelingName = "Creo Elements/Direct Modeling";
        public const string DraftingProcessName = "me10f";
        /// <summary>
        /// Process names are given without the ".exe" extension.
        /// </summary>
        public const string ModelingProcessName = "SolidDesigner";
    }
}
