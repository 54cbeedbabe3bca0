namespace GARDENOR.Shared
{
    /// <summary>
    /// Keys of the launcher options written in comment lines of a configuration file, e.g.
    /// "! gardenor_display_name = Sheet metal". JalleMexOptionsBuilderUtil reads every public
    /// constant of this class by reflection and builds its search pattern from them, so each
    /// key it handles must be listed here and nothing else.
    /// </summary>
    public static class GTStarterConfigOptions
    {
        public const string DisplayName = "gardenor_display_name";
        public const string SelectionName = "gardenor_selection_name";
        public const string SelectionDefault = "gardenor_selection_default";
        public const string IsSelectable = "gardenor_is_selectable";
        public const string Description = "gardenor_description";
        public const string AutoActivateBaseLic = "gardenor_auto_activate_base_lic";
        public const string IsReadOnlyBaseLic = "gardenor_is_read_only_base_lic";
        public const string RequiresBaseLic = "gardenor_requires_base_lic";
        public const string CreoLicDisplayName = "gardenor_creo_lic_display_name";
        public const string CreoLic = "gardenor_creo_lic";
        public const string SelectablePos = "gardenor_selectable_pos";
    }
}
